/*
 * Generic serializable envelope that pairs a set of netgroup IDs with one parameter value of type
 * T.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class NetgroupIDSettingsContainer<T>
    {
        [DataMember]
        public IDsParam NetgroupIDs { get; set; }

        [DataMember]
        public T Param { get; set; }
    }
}
