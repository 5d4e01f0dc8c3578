/*
 * Parameters for loading jobs: a NetgroupIDs set, a separate NetgroupIdsForBackupJobs set and a
 * VerboseView switch.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class LoadJobsParam
    {
        [DataMember]
        public IDsParam NetgroupIDs { get; set; }

        [DataMember]
        public bool VerboseView { get; set; }

        [DataMember]
        public IDsParam NetgroupIdsForBackupJobs { get; set; }
    }
}
