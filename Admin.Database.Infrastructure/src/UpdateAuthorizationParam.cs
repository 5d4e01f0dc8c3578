/*
 * Data contract pairing a set of netgroup ids with a flag saying whether to grant or withdraw
 * authorization.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class UpdateAuthorizationParam
    {
        [DataMember]
        public IDsParam NetgroupIDs { get; set; }

        [DataMember]
        public bool Authorize { get; set; }
    }
}
