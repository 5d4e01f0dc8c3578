/*
 * Serializable data record for one AD entry, linked to another entry through ParentID and marked
 * by a Used flag; it has no behavior of its own.
 */
using System;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public sealed class AdItem
    { 
        [DataMember]
        public Int32 ID { get; set; }
        [DataMember]
        public Int32 ParentID { get; set; }
        [DataMember]
        public String  Name { get; set; }
        [DataMember]
        public String Guid { get; set; }
        [DataMember]
        public String DNAbrev { get; set; }
        [DataMember]
        public Boolean Used { get; set; }
        
    }
}
