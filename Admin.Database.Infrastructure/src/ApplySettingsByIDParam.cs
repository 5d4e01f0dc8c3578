/*
 * Generic serializable argument that applies a payload of type T to a set of netgroup IDs, with
 * ApplyForGroup as a further switch.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public sealed class ApplySettingsByIDParam<T>
    {
        [DataMember]
        public IDsParam NetgroupIDs
        {
            get;set;
        }

        [DataMember]
        public T PayLoad
        {
            get; set;
        }

        [DataMember]
        public bool ApplyForGroup
        {
            get;set;
        }

    }
}
