/*
 * IDs of jobs to restart, kept apart by kind: scan, DiffBackup, FullBackup and restore jobs, each
 * as its own IDsParam.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class RestartJobsParam
    {
        [DataMember]
        public IDsParam ScanJobIDs { get; set; }

        [DataMember]
        public IDsParam DiffBackupJobIDs { get; set; }

        [DataMember]
        public IDsParam FullBackupJobIDs { get; set; }

        [DataMember]
        public IDsParam RestoreJobIDs { get; set; }
    }
}
