/*
 * Carries the data of one backup job for a machine on a server: archive location, schedules for
 * full and partial backups, options, file list, counts, result and tenant. The parameterless
 * constructor fills in defaults for a job created in code, while the copy constructor duplicates
 * another item property by property. IDParam and NameParam are derived keys. They are built lazily
 * from ServerName plus ID or MachineName and are kept out of both XML and data-contract
 * serialization.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabBackupjob;
using xml = System.Xml;
using ser = System.Xml.Serialization;
using TabBackupjob = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabBackupjob;
using Type = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabBackupjob.Type;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract()]
    public class BackupItem : IJobDetailItem
    {
        /// <summary>
        /// Cache for IDParam. It stays null until the getter first runs and is never reset
        /// afterwards.
        /// </summary>
        private IDParam? _idParam;

        [DataMember()]
        public string ArchiveName { get; set; }
        [DataMember()]
        public string ArchivePath { get; set; }
        [DataMember()]
        public string BackupJobDescription { get; set; }
        [DataMember()]
        public Type BackupType { get; set; }
        [DataMember()]
        public string Comment { get; set; }
        [DataMember()]
        public int? CountFiles { get; set; }
        [DataMember()]
        public int? CountMegaBytes { get; set; }
        [DataMember()]
        public string CryptPassword { get; set; }
        [DataMember()]
        public int? DbId { get; set; }
        [DataMember()]
        public bool DoNotRunOnBatteryFullBackup { get; set; }
        [DataMember()]
        public bool DoNotRunOnBatteryPartialBackup { get; set; }
        [DataMember()]
        public ExcludeOptions? ExcludeOptions { get; set; }
        [DataMember()]
        public List<BackupFileEntry> Files { get; set; }
        [DataMember()]
        public Days? FullBackupWeekdays { get; set; }
        [DataMember()]
        public DateTime? FullScheduledTime { get; set; }
        [DataMember()]
        public int ID { get; set; }
        [DataMember()]
        public int? IDBackupDiffReference { get; set; }
        [DataMember()]
        public int? IDBackupReference { get; set; }
        [ser.XmlIgnore()]
        [IgnoreDataMember()]
        public IDParam IDParam
        {
            // Builds the key from ServerName and ID on the first read and returns the cached value
            // after that. Changing ServerName or ID later does not change the returned IDParam, so
            // both must be set before the first read.
            get
            {
                if (_idParam == null)
                {
                    _idParam = new IDParam(ServerName, ID);
                }
                return (IDParam)_idParam;
            }
        }
        [DataMember()]
        public int? JobID { get; set; }
        [DataMember()]
        public string JobName { get; set; }
        [DataMember()]
        public string MachineName { get; set; }
        private NameParam? _nameParam;
        [ser.XmlIgnore()]
        [IgnoreDataMember()]
        public NameParam NameParam
        {
            get
            {
                // Cached in the same way as IDParam, so ServerName and MachineName must be set
                // before the first read.
                if (_nameParam == null)
                {
                    _nameParam = new NameParam(ServerName, MachineName);
                }
                return (NameParam)_nameParam;
            }
        }
        [DataMember()]
        public Options? Options { get; set; }
        [DataMember()]
        public Param? Param { get; set; }
        [DataMember()]
        public Days? PartialBackupWeekdays { get; set; }
        [DataMember()]
        public DateTime? PartialScheduledTime { get; set; }
        [DataMember()]
        public Result? Result { get; set; }
        [DataMember()]
        public BackupJobScheduleType ScheduleTypeFullBackup { get; set; }
        [DataMember()]
        public BackupJobScheduleType ScheduleTypePartialBackup { get; set; }
        [DataMember()]
        public string ServerArchivePath { get; set; }
        [DataMember()]
        public string ServerName { get; set; }
        [DataMember()]
        public State State { get; set; }
        [DataMember()]
        public string Summary { get; set; }
        [DataMember()]
        public Database.Infrastructure.Tenant.TenantItem Tenant { get; set; }
        [DataMember()]
        public DateTime? TimeStampBackupReady { get; set; }

        /// <summary>
        /// Sets the defaults for a new job: state Created, all options, logging, full backup, no
        /// files and no exclusions. Both schedules start at the current local time on all seven
        /// weekdays. DataContractSerializer does not run constructors, so a deserialized instance
        /// holds only the values its data carried.
        /// </summary>
        public BackupItem()
        {
            State = State.Created;
            Options = TabBackupjob.Options.AllOptions;
            Param = TabBackupjob.Param.Logging;
            BackupType = Type.Full;
            Files = new List<BackupFileEntry>();
            ExcludeOptions = TabBackupjob.ExcludeOptions.None;
            // DateTime.Now is local time read at construction, so items created moments apart hold
            // slightly different scheduled times.
            FullScheduledTime = DateTime.Now;
            PartialScheduledTime = DateTime.Now;
            FullBackupWeekdays = (Days.Monday | Days.Tuesday | Days.Wednesday | Days.Thursday | Days.Friday | Days.Saturday | Days.Sunday);
            PartialBackupWeekdays = (Days.Monday | Days.Tuesday | Days.Wednesday | Days.Thursday | Days.Friday | Days.Saturday | Days.Sunday);
        }

        /// <summary>
        /// A null argument leaves every property at its type default, not at the values the
        /// parameterless constructor sets; for example, Files stays null and Options stays null.
        /// The cached IDParam and NameParam are not copied. They are rebuilt from the copied
        /// ServerName, ID and MachineName on the first read.
        /// </summary>
        public BackupItem(BackupItem other)
        {
            if (other != null)
            {
                ID = other.ID;
                ServerName = other.ServerName;
                // The copy gets a new list, so adding or removing entries on it leaves the source
                // list unchanged. A null source list becomes an empty one.
                Files = new List<BackupFileEntry>(other.Files ?? new List<BackupFileEntry>());
                ServerArchivePath = other.ServerArchivePath;
                Summary = other.Summary;
                DbId = other.DbId;
                ArchivePath = other.ArchivePath;
                CryptPassword = other.CryptPassword;
                MachineName = other.MachineName;
                ArchiveName = other.ArchiveName;
                JobID = other.JobID;
                TimeStampBackupReady = other.TimeStampBackupReady;
                State = other.State;
                BackupType = other.BackupType;
                BackupJobDescription = other.BackupJobDescription;
                ExcludeOptions = other.ExcludeOptions;
                Result = other.Result;
                FullBackupWeekdays = other.FullBackupWeekdays;
                PartialBackupWeekdays = other.PartialBackupWeekdays;
                DoNotRunOnBatteryFullBackup = other.DoNotRunOnBatteryFullBackup;
                DoNotRunOnBatteryPartialBackup = other.DoNotRunOnBatteryPartialBackup;
                ScheduleTypeFullBackup = other.ScheduleTypeFullBackup;
                ScheduleTypePartialBackup = other.ScheduleTypePartialBackup;
                FullScheduledTime = other.FullScheduledTime;
                Options = other.Options;
                PartialScheduledTime = other.PartialScheduledTime;
                Param = other.Param;
                JobName = other.JobName;
                Comment = other.Comment;
                CountFiles = other.CountFiles;
                CountMegaBytes = other.CountMegaBytes;
                IDBackupReference = other.IDBackupReference;
                IDBackupDiffReference = other.IDBackupDiffReference;
                Tenant = other.Tenant;
            }
        }
    }
}
