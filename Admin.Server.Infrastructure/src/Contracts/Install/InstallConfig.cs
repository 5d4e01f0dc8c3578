/*
 * Install settings exchanged as a data contract. With no explicit Order, the wire order is
 * alphabetical, from AdditionalFeatures first to UserName last.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Install
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class InstallConfig
    {
        [DataMember] public int InstallType { get; set; }

        [DataMember] public string Language { get; set; }

        [DataMember] public int NetgroupId { get; set; }

        /// <summary>
        /// A plain int here, while InstallConfigInfo carries a typed AdditionalFeatures value
        /// beside this object.
        /// </summary>
        [DataMember] public int AdditionalFeatures { get; set; }

        [DataMember] public int? RemoteScanServerId { get; set; }

        [DataMember] public string UserName { get; set; }

        [DataMember] public string SelectedHostAddress { get; set; }
    }
}
