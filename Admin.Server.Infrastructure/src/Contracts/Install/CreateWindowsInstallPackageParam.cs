/*
 * Request contract for producing a Windows install package. DataContractSerializer writes its
 * members in alphabetical order, not in the order they are declared.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Install
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class CreateWindowsInstallPackageParam
    {
        [DataMember]
        public string DefaultGroup { get; set; }

        [DataMember]
        public string LocalizedDefaultGroup { get; set; }

        [DataMember]
        public string Language { get; set; }

        [DataMember]
        public int TrustPeriodDays { get; set; }

        /// <summary>
        /// Nullable, so a caller can leave it unset instead of sending a zero id; an omitted
        /// element deserializes as null.
        /// </summary>
        [DataMember]
        public int? SelectedRemoteScanServerId { get; set; }

        [DataMember]
        public int WindowsInstallPackageType { get; set; }

        [DataMember]
        public long? TenantId { get; set; }

        [DataMember]
        public string SelectedHostAddress { get; set; }
    }
}
