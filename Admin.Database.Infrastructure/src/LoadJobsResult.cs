/*
 * Holds the scan, backup and restore jobs loaded in one call, each in its own list, and reports
 * their combined count.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class LoadJobsResult
    {
        /// <summary>
        /// Computed on every read and never serialized; it needs all three lists to be non-null. A
        /// new object gives 0, and 2 scan, 1 backup and 0 restore jobs give 3.
        /// </summary>
        public int TotalCount
        {
            get
            {
                return ScanJobs.Count + BackupJobs.Count + RestoreJobs.Count;
            }
        }

        [DataMember]
        public List<JobItem> ScanJobs { get; set; }

        [DataMember]
        public List<BackupJobDefinitionItem> BackupJobs { get; set; }

        [DataMember]
        public List<RestoreJobItem> RestoreJobs { get; set; }

        public LoadJobsResult()
        {
            ScanJobs = new List<JobItem>();
            BackupJobs = new List<BackupJobDefinitionItem>();
            RestoreJobs = new List<RestoreJobItem>();
        }
    }
}
