/*
 * Request data that sets one comment text on a set of netgroups.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups
{
    [DataContract]
    public sealed class UpdateCommentParam
    {
        [DataMember]
        public IDsParam NetgroupIDs { get; set; }

        [DataMember]
        public string Comment { get; set; }
    }
}
