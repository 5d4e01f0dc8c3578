/*
 * Serializable request data for building an install package on a named server. TrustPeriodDays is
 * a plain int, so no range is enforced at this level.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class CreateInstallPackageParam
    {
        [DataMember]
        public string DefaultGroup { get; set; }

        [DataMember]
        public string FileName { get; set; }

        [DataMember]
        public bool IsWindowsInstallPackage { get; set; }

        [DataMember]
        public string LanguageCode { get; set; }

        [DataMember]
        public string ServerName { get; set; }

        [DataMember]
        public int TrustPeriodDays { get; set; }
    }
}
