/*
 * Request data for moving clients to a target netgroup, with flags that say whether the moved
 * clients keep their jobs and their exclusions.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups
{
    [DataContract]
    public sealed class MoveClientParam
    {
        [DataMember]
        public IDsParamElem NetgroupIDs { get; set; }

        [DataMember]
        public bool PreserveClientJobs { get; set; }

        [DataMember]
        public bool PreserveClientExclusions { get; set; }

        [DataMember]
        public IDParam TargetNetgroupID { get; set; }
    }
}
