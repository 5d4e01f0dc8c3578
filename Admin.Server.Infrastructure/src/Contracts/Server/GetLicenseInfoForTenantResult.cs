/*
 * Returns the license user and password together with MmsGuid, all as plain strings.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Server
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public class GetLicenseInfoForTenantResult
    {
        [DataMember]
        public string LicensePassword { get; set; }
        [DataMember]
        public string LicenseUser { get; set; }
        [DataMember]
        public string MmsGuid { get; set; }
    }
}
