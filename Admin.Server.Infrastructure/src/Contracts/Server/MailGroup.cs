/*
 * A named mail recipient group: its recipients, usage flags, an optional tenant, and the
 * ServerAlertSettings holding its report switches.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Server
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class MailGroup
    {
        [DataMember]
        public int Id { get; set; }
        /// <summary>
        /// Recipients is a single string, and any separator between addresses is decided outside
        /// this contract.
        /// </summary>
        [DataMember]
        public string Recipients { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public bool IsInUse { get; set; }
        [DataMember]
        public bool UseForAlertMessages { get; set; }
        [DataMember]
        public long? TenantId { get; set; }
        [DataMember]
        public string TenantName { get; set; }
        [DataMember]
        public ServerAlertSettings ServerAlertSettings { get; set; }
    }
}
