/*
 * Carries the editable fields of a backup job to the server. Its member names differ from
 * BackupJobItem: ID versus Id, GroupJobID versus GroupJobId, JobName versus Name, and the
 * FullBackup and PartialBackup suffixes. The two contracts are therefore not interchangeable on
 * the wire, and values have to be copied member by member.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Jobs
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class UpdateBackupJobParam
    {
        [DataMember]
        public string ArchiveName { get; set; }

        [DataMember]
        public string ArchivePath { get; set; }

        [DataMember]
        public int BackupType { get; set; }

        [DataMember]
        public int? DbId { get; set; }

        [DataMember]
        public bool DoNotRunOnBatteryFullBackup { get; set; }

        [DataMember]
        public bool DoNotRunOnBatteryPartialBackup { get; set; }

        [DataMember]
        public int ExcludeOptions { get; set; }

        [DataMember]
        public List<BackupFile> Files { get; set; }

        [DataMember]
        public int FullBackupWeekdays { get; set; }

        /// <summary>
        /// FullScheduledTime and PartialScheduledTime are both nullable, so either schedule time
        /// can be left unset and arrives as null.
        /// </summary>
        [DataMember]
        public DateTime? FullScheduledTime { get; set; }

        [DataMember]
        public int? GroupJobID { get; set; }

        [DataMember]
        public string GroupName { get; set; }

        [DataMember]
        public int? GroupType { get; set; }

        [DataMember]
        public bool HasDetails { get; set; }

        /// <summary>
        /// Upper-case ID is also the XML element name, since no Name override is given, and element
        /// names are case-sensitive.
        /// </summary>
        [DataMember]
        public int ID { get; set; }

        [DataMember]
        public bool IsGroupJob { get; set; }

        [DataMember]
        public string JobName { get; set; }

        [DataMember]
        public int NetgroupId { get; set; }

        [DataMember]
        public int? Options { get; set; }

        [DataMember]
        public int? Param { get; set; }

        [DataMember]
        public int PartialBackupWeekdays { get; set; }

        [DataMember]
        public DateTime? PartialScheduledTime { get; set; }

        [DataMember]
        public int? Result { get; set; }

        [DataMember]
        public int ScheduleTypeFullBackup { get; set; }

        [DataMember]
        public int ScheduleTypePartialBackup { get; set; }

        [DataMember]
        public int State { get; set; }

        [DataMember]
        public DateTime? TimeStampBackupReady { get; set; }
    }
}
