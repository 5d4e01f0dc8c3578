/*
 * Serializable description of one AD server domain, with its last sync time, any AD error text,
 * and flags telling whether it may be deleted or edited.
 */
using System;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    /// <summary>
    /// Information to a specified AD server domain.
    /// </summary>
    [DataContract]
    public sealed class AdServerDomainItem
    {
        [DataMember]
        public Int32 ID { get; set; }
        [DataMember]
        public String ADServerName { get; set; }
        [DataMember]
        public String Domain { get; set; }
        [DataMember]
        public DateTime? LastSyncTimestamp { get; set; }
        [DataMember]
        public string AdError { get; set; }
        [DataMember]
        public bool Deleteable { get; set; }
        [DataMember]
        public bool Editable { get; set; }
    }
}
