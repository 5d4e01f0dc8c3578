/*
 * Carries the inputs for building a LiMa install script as a WCF data contract. The members have
 * no Order, so they are serialized alphabetically by name, and the nullable ones may be absent or
 * nil.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Install
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class CreateLiMaInstallScriptParam
    {
        [DataMember]
        public int? RssPort { get; set; }

        [DataMember]
        public int? SelectedRemoteScanServerId { get; set; }

        [DataMember]
        public int LiMaInstallScriptType { get; set; }

        [DataMember]
        public long? TenantId { get; set; }

        [DataMember]
        public int TrustPeriodDays { get; set; }

        [DataMember]
        public string SelectedHostAddress { get; set; }
    }
}
