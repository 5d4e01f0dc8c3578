/*
 * Describes a backup job definition for a machine or a netgroup on a server, with full and partial
 * backup schedules, options, a file list and group data. Besides the default and copy
 * constructors, it converts in two directions. Outward, it builds the UpdateBackupJobParam
 * contract, turning every enum into an int. Inward, it reads a BackupJobItem contract, casting
 * ints back to enums and renaming the schedule fields. IDParam and NameParam are cached keys built
 * on first read and excluded from serialization.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabBackupjob;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNodeList;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;
using xml = System.Xml.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Jobs;
using TabBackupjob = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabBackupjob;
using Type = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabBackupjob.Type;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract()]
    public class BackupJobDefinitionItem
    {
        private IDParam? _idParam;

        [DataMember()]
        public int ID { get; set; }

        [DataMember()]
        public string ServerName { get; set; }

        [DataMember()]
        public string MachineName { get; set; }

        [DataMember()]
        public int NetgroupId { get; set; }
        /// <summary>
        /// Gets the IDParam.
        /// </summary>
        [xml.XmlIgnore()]
        [IgnoreDataMember()]
        public IDParam IDParam
        {
            get
            {

                // The key is built from ServerName and ID only once, so later changes to either
                // property are not reflected.
                if (_idParam == null)
                {
                    _idParam = new IDParam(ServerName, ID);
                }
                return (IDParam)_idParam;
            }
        }
        private NameParam? _nameParam;
        [xml.XmlIgnore()]
        [IgnoreDataMember()]
        public NameParam NameParam
        {
            get
            {

                // Cached like IDParam, so ServerName and MachineName must hold their final values
                // before the first read.
                if (_nameParam == null)
                {
                    _nameParam = new NameParam(ServerName, MachineName);
                }
                return (NameParam)_nameParam;
            }
        }

        [DataMember()]
        public int? GroupJobID { get; set; }
        [DataMember()]
        public int? DbId { get; set; }
        [DataMember()]
        public DateTime? TimeStampBackupReady { get; set; }
        [DataMember()]
        public State State { get; set; }
        [DataMember()]
        public Type BackupType { get; set; }
        [DataMember()]
        public string ArchivePath { get; set; }
        [DataMember()]
        public string ArchiveName { get; set; }
        [DataMember()]
        public Options? Options { get; set; }
        /// <summary>
        /// ExcludeOptions and both weekday sets are non-nullable here. An unset value therefore
        /// reads as the enum's zero value rather than null.
        /// </summary>
        [DataMember()]
        public ExcludeOptions ExcludeOptions { get; set; }
        [DataMember()]
        public Days FullBackupWeekdays { get; set; }
        [DataMember()]
        public Days PartialBackupWeekdays { get; set; }
        [DataMember()]
        public BackupJobScheduleType ScheduleTypeFullBackup { get; set; }
        [DataMember()]
        public bool DoNotRunOnBatteryFullBackup { get; set; }
        [DataMember()]
        public BackupJobScheduleType ScheduleTypePartialBackup { get; set; }
        [DataMember()]
        public bool DoNotRunOnBatteryPartialBackup { get; set; }
        [DataMember()]
        public DateTime? FullScheduledTime { get; set; }
        [DataMember()]
        public DateTime? PartialScheduledTime { get; set; }
        [DataMember()]
        public List<BackupFileEntry> Files { get; set; }
        [DataMember()]
        public Param? Param { get; set; }
        [DataMember()]
        public Result? Result { get; set; }
        [DataMember()]
        public string JobName { get; set; }
        [DataMember()]
        public bool HasDetails { get; set; }
        [DataMember()]
        public bool IsGroupJob { get; set; }
        [DataMember()]
        public string GroupName { get; set; }
        /// <summary>
        /// Null when the job has no group type. Both Convert methods map it to and from a nullable
        /// int.
        /// </summary>
        [DataMember()]
        public NetgroupType? GroupType { get; set; }
        [DataMember()]
        public Database.Infrastructure.Tenant.TenantItem Tenant { get; set; }

        /// <summary>
        /// item must not be null: its properties are read without a check, so null throws
        /// NullReferenceException. Files gets a new list, and a null source list becomes empty. The
        /// cached keys are not copied and are rebuilt on first read.
        /// </summary>
        public BackupJobDefinitionItem(BackupJobDefinitionItem item)
        {
            this.ID = item.ID;
            this.ServerName = item.ServerName;
            this.NetgroupId = item.NetgroupId;
            this.MachineName = item.MachineName;
            this.GroupJobID = item.GroupJobID;
            this.DbId = item.DbId;
            this.TimeStampBackupReady = item.TimeStampBackupReady;
            this.State = item.State;
            this.BackupType = item.BackupType;
            this.ArchivePath = item.ArchivePath;
            this.ArchiveName = item.ArchiveName;
            this.Options = item.Options;
            this.ExcludeOptions = item.ExcludeOptions;
            this.FullBackupWeekdays = item.FullBackupWeekdays;
            this.PartialBackupWeekdays = item.PartialBackupWeekdays;
            this.DoNotRunOnBatteryFullBackup = item.DoNotRunOnBatteryFullBackup;
            this.DoNotRunOnBatteryPartialBackup = item.DoNotRunOnBatteryPartialBackup;
            this.ScheduleTypeFullBackup = item.ScheduleTypeFullBackup;
            this.ScheduleTypePartialBackup = item.ScheduleTypePartialBackup;
            this.FullScheduledTime = item.FullScheduledTime;
            this.PartialScheduledTime = item.PartialScheduledTime;
            this.Files = new List<BackupFileEntry>(item.Files ?? new List<BackupFileEntry>());
            this.Param = item.Param;
            this.Result = item.Result;
            this.JobName = item.JobName;
            this.HasDetails = item.HasDetails;
            this.IsGroupJob = item.IsGroupJob;
            this.GroupName = item.GroupName;
            this.GroupType = item.GroupType;
            this.Tenant = item.Tenant;
        }

        /// <summary>
        /// Same defaults as a new BackupItem: state Created, all options, logging, full backup, no
        /// files and no exclusions. Both schedules get the current local time and all seven
        /// weekdays.
        /// </summary>
        public BackupJobDefinitionItem()
        {
            State = State.Created;
            Options = TabBackupjob.Options.AllOptions;
            Param = TabBackupjob.Param.Logging;
            this.BackupType = Type.Full;
            this.Files = new List<BackupFileEntry>();
            this.ExcludeOptions = ExcludeOptions.None;
            this.FullScheduledTime = DateTime.Now;
            this.PartialScheduledTime = DateTime.Now;
            this.FullBackupWeekdays = (Days.Monday | Days.Tuesday | Days.Wednesday | Days.Thursday | Days.Friday | Days.Saturday | Days.Sunday);
            this.PartialBackupWeekdays = (Days.Monday | Days.Tuesday | Days.Wednesday | Days.Thursday | Days.Friday | Days.Saturday | Days.Sunday);
        }

        /// <summary>
        /// Flattens the definition into the update contract. Non-nullable enums are cast straight
        /// to int, and each file entry goes through BackupFileEntry.Convert. ServerName,
        /// MachineName and Tenant are not assigned on the result. source and source.Files must not
        /// be null, since the loop reads Files without a check.
        /// </summary>
        public static UpdateBackupJobParam Convert(BackupJobDefinitionItem source)
        {
            var backupFileEntries = new List<BackupFile>();
            foreach (BackupFileEntry entry in source.Files)
            {
                backupFileEntries.Add(BackupFileEntry.Convert(entry));
            }

            // A null Options, Param, Result or GroupType yields a null int? in the contract rather
            // than 0. This keeps an unset value distinct from an enum member whose value is zero.
            var updateParam = new UpdateBackupJobParam
            {
                ArchiveName = source.ArchiveName,
                ArchivePath = source.ArchivePath,
                BackupType = (int)source.BackupType,
                DbId = source.DbId,
                DoNotRunOnBatteryFullBackup = source.DoNotRunOnBatteryFullBackup,
                DoNotRunOnBatteryPartialBackup = source.DoNotRunOnBatteryPartialBackup,
                ExcludeOptions = (int)source.ExcludeOptions,
                Files = backupFileEntries,
                FullBackupWeekdays = (int)source.FullBackupWeekdays,
                FullScheduledTime = source.FullScheduledTime,
                GroupJobID = source.GroupJobID,
                GroupName = source.GroupName,
                GroupType = source.GroupType == null ? default(int?) : (int)source.GroupType,
                HasDetails = source.HasDetails,
                ID = source.ID,
                IsGroupJob = source.IsGroupJob,
                JobName = source.JobName,
                NetgroupId = source.NetgroupId,
                Options = source.Options == null ? default(int?) : (int)source.Options,
                Param = source.Param == null ? default(int?) : (int)source.Param,
                PartialBackupWeekdays = (int)source.PartialBackupWeekdays,
                PartialScheduledTime = source.PartialScheduledTime,
                Result = source.Result == null ? default(int?) : (int)source.Result,
                ScheduleTypeFullBackup = (int)source.ScheduleTypeFullBackup,
                ScheduleTypePartialBackup = (int)source.ScheduleTypePartialBackup,
                State = (int)source.State,
                TimeStampBackupReady = source.TimeStampBackupReady
            };

            return updateParam;
        }

        /// <summary>
        /// Builds a definition from a job contract and stamps it with the given server name. The
        /// contract's field names differ. ScheduleWeekDays, ScheduledTime, ScheduleType and
        /// DoNotRunOnBattery feed the full-backup fields. ScheduleWeekDaysDifferential,
        /// ScheduledTimeDifferential, ScheduleTypePartial and DoNotRunOnBatteryPartial feed the
        /// partial-backup fields. Name and Id become JobName and ID.
        /// </summary>
        public static BackupJobDefinitionItem Convert(BackupJobItem source, string serverName)
        {
            // Each file's numeric Type is cast to BackupFileType. C# enum casts do not validate,
            // so an undefined number passes through unchanged. The same holds for the other enum
            // casts below.
            List<BackupFileEntry> files = new List<BackupFileEntry>();
            foreach (BackupFile file in source.Files)
            {
                files.Add(new BackupFileEntry { Type = (BackupFileType)file.Type, FileName = file.FileName });
            }

            // The object initializer runs after the parameterless constructor and assigns every
            // property, so no constructor default survives; for example, the contract's scheduled
            // times replace the DateTime.Now defaults. GroupName is kept only when IsGroupJob is
            // true and is null otherwise. TimeStampBackupReady keeps values at or after
            // DateTimeEx.MinValue, and earlier values become null. The tenant is converted with
            // the same serverName.
            return new BackupJobDefinitionItem
            {
                ServerName = serverName,
                ArchiveName = source.ArchiveName,
                ArchivePath = source.ArchivePath,
                BackupType = (Type)source.BackupType,
                DbId = source.DbId,
                DoNotRunOnBatteryFullBackup = source.DoNotRunOnBattery,
                DoNotRunOnBatteryPartialBackup = source.DoNotRunOnBatteryPartial,
                ExcludeOptions = (ExcludeOptions)source.ExcludeOptions,
                FullBackupWeekdays = (Days)source.ScheduleWeekDays,
                FullScheduledTime = source.ScheduledTime,
                Files = files,
                GroupJobID = source.GroupJobId,
                GroupType = source.GroupType == null ? default(NetgroupType?) : (NetgroupType?)source.GroupType,
                GroupName = source.IsGroupJob ? source.GroupName : null,
                HasDetails = source.HasDetails,
                ID = source.Id,
                IsGroupJob = source.IsGroupJob,
                JobName = source.Name,
                MachineName = source.MachineName,
                NetgroupId = source.NetgroupId,
                Options = (Options)source.Options,
                Param = (Param)source.Param,
                PartialBackupWeekdays = (Days)source.ScheduleWeekDaysDifferential,
                PartialScheduledTime = source.ScheduledTimeDifferential,
                Result = (Result)source.Result,
                ScheduleTypeFullBackup = (BackupJobScheduleType)source.ScheduleType,
                ScheduleTypePartialBackup = (BackupJobScheduleType)source.ScheduleTypePartial,
                State = (State)source.State,
                TimeStampBackupReady = (source.TimeStampBackupReady >= DateTimeEx.MinValue ? source.TimeStampBackupReady : null),
                Tenant = Database.Infrastructure.Tenant.TenantItem.Convert(source.Tenant, serverName)
            };
        }
    }
}
