/*
 * Describes one backup job as sent to clients: its archive target, file selection, two sets of
 * schedule settings, group membership and owning tenant. Members carry no Order, so
 * DataContractSerializer writes them alphabetically. As a result GroupType, Tenant and ServerName
 * appear among the others by name rather than at the end where they are declared.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Tenant;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Jobs
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class BackupJobItem
    {
        #region Public Properties

        [DataMember]
        public string ArchiveName { get; set; }

        [DataMember]
        public string ArchivePath { get; set; }

        [DataMember]
        public int BackupType { get; set; }

        [DataMember]
        public int? DbId { get; set; }

        [DataMember]
        public bool DoNotRunOnBattery { get; set; }

        [DataMember]
        public bool DoNotRunOnBatteryPartial { get; set; }

        [DataMember]
        public int ExcludeOptions { get; set; }

        /// <summary>
        /// List of BackupFile entries; if the sender omits it, deserialization leaves it null
        /// rather than empty, so check before iterating.
        /// </summary>
        [DataMember]
        public List<BackupFile> Files { get; set; }

        [DataMember]
        public int? GroupJobId { get; set; }

        [DataMember]
        public string GroupName { get; set; }

        [DataMember]
        public bool HasDetails { get; set; }

        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public bool IsGroupJob { get; set; }

        [DataMember]
        public string MachineName { get; set; }

        [DataMember]
        public int NetgroupId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int Node { get; set; }

        [DataMember]
        public int? Options { get; set; }

        [DataMember]
        public int? Param { get; set; }

        [DataMember]
        public int? Result { get; set; }

        [DataMember]
        public DateTime? ScheduledTime { get; set; }

        /// <summary>
        /// A second, separately nullable time; like ScheduledTime, an unset value arrives as null
        /// rather than as a default date.
        /// </summary>
        [DataMember]
        public DateTime? ScheduledTimeDifferential { get; set; }

        [DataMember]
        public int ScheduleOptionDifferential { get; set; }

        [DataMember]
        public int ScheduleType { get; set; }

        [DataMember]
        public int ScheduleTypePartial { get; set; }

        [DataMember]
        public int ScheduleWeekDays { get; set; }

        [DataMember]
        public int ScheduleWeekDaysDifferential { get; set; }

        [DataMember]
        public int State { get; set; }

        [DataMember]
        public DateTime? TimeStampBackupReady { get; set; }

        [DataMember]
        public int? GroupType { get; set; }

        /// <summary>
        /// Nested TenantContract written as a child element; it is null when the sender leaves it
        /// out.
        /// </summary>
        [DataMember]
        public TenantContract Tenant { get; set; }

        [DataMember]
        public string ServerName { get; set; }

        #endregion
    }
}
