/*
 * Request contract that names one ProtectionTechnology and a list of report ids to add to a
 * whitelist. DataContractSerializer carries both properties under the shared contract namespace.
 * ReportIds may arrive null or empty.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Protection
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContractAttribute(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class AddProtectionWhitelistParam
    {
        [DataMemberAttribute]
        public ProtectionTechnology ProtectionTechnology
        {
            get;
            set;
        }

        [DataMemberAttribute]
        public List<int> ReportIds
        {
            get;
            set;
        }
    }
}
