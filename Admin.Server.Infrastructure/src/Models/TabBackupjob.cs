/*
 * Collects the enums that describe backup jobs: compression, exclusions, options, control
 * parameters, results, schedule, state, target device and job type. Options, ExcludeOptions and
 * Param are bit flags. ScheduleOption packs a schedule type into its low three bits next to a
 * separate flag bit, and the other enums are plain values.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;

    public static class TabBackupjob
    {
        
        [Serializable()]
        public enum CompressionMethod
        {
            
            /// <summary>
            /// The compression codes run from 10 to 15; no member is 0, so a default value is
            /// undefined.
            /// </summary>
            NRV2B_99 = 10,
            
            NRV2D_99 = 11,
            
            NRV2E_99 = 12,
            
            LZO = 13,
            
            BZIP2 = 14,
            
            NOT_COMPRESSED = 15,
        }
        
        [Serializable()]
        [Flags()]
        public enum ExcludeOptions
        {
            
            None = 0,
            
            TempDirectory = 1,
            
            InternetTempDirectory = 2,
            
            ThumbsDB = 4,
            
            AttributeTemp = 8,
            
            AttributeSystem = 16,
            
            WindowsFolder = 32,
            
            RegistryFiles = 64,
            
            /// <summary>
            /// Default is 127, with every exclusion bit from 1 to 64 set; PersonalFilesSysFiles is
            /// the same value.
            /// </summary>
            Default = 127,

            // Other names for the members above
            PersonalFilesSysFiles = Default,
        }
        
        [Serializable()]
        [Flags()]
        public enum Options
        {
            
            None = 0,
            
            Verify = 1,
            
            ScanVirus = 2,
            
            CryptArchive = 64,
            
            ReplaceFiles = 256,
            
            /// <summary>
            /// The two integrity bits sit far above the others, at 2 to the 18th and 2 to the 19th
            /// power.
            /// </summary>
            CheckIntegrity = 262144,
            
            CheckIntegrityRestore = 524288,

            /// <summary>
            /// AllOptions is 1 + 2 + 64 + 256 + 262144 + 524288 = 786755; a new option bit is part
            /// of it only if it is added to this expression.
            /// </summary>
            AllOptions = Verify | ScanVirus | CryptArchive | ReplaceFiles | CheckIntegrity | CheckIntegrityRestore,
        }
        
        [Serializable()]
        [Flags()]
        public enum Param
        {
            
            None = 0,
            
            Enabled = 1,
            
            StartImmediately = 2,
            
            Cancel = 4,
            
            StartImmediatelyDiff = 8,

            // Other names for the members above
            Enable = Enabled,
            /// <summary>
            /// These aliases reuse bits: Start and FullBackupJob are both 2, and Cancel,
            /// CancellationPending, Canceled, ABORT_CALLED and Stop are all 4, so HasFlag(Stop)
            /// tests the same bit as HasFlag(Cancel).
            /// </summary>
            Start = StartImmediately,
            CancellationPending = Cancel,
            Canceled = Cancel,
            ABORT_CALLED = Cancel,
            Stop = Cancel,
            FullBackupJob = StartImmediately,
            DiffBackupJob = StartImmediatelyDiff,

            /// <summary>
            /// Logging (16) and Executed (32) continue the bit sequence after the aliases, so all
            /// six bits stay distinct.
            /// </summary>
            Logging = 16,

            Executed = 32,
        }
        
        [Serializable()]
        public enum Result
        {
            
            /// <summary>
            /// Result is not a flags enum; Uploading starts at 8, and no member has the value 5, 6
            /// or 7.
            /// </summary>
            Unknown = 0,
            
            Running = 1,
            
            Finished = 2,
            
            Canceled = 3,
            
            Failed = 4,
            
            Uploading = 8,
            
            Uploaded = 9,
            
            CanNotUpload = 10,

            // Other names for the members above
            FinishedSuccesfully = Finished,
            /// <summary>
            /// ExecutedOK, Successfully, COMPLETED and FinishedSuccesfully all equal Finished (2),
            /// and Uploaded_With_Errors equals CanNotUpload (10).
            /// </summary>
            Uploaded_With_Errors = CanNotUpload,
            Working = Running,
            ExecutedOK = Finished,
            Successfully = Finished,
            COMPLETED = Finished,
            CRASHED = Failed,
            SUSPENDED = Canceled,
        }
        
        [Serializable()]
        [Flags()]
        public enum ScheduleOption
        {
            
            Unknown = 0,
            
            /// <summary>
            /// ScheduleTypeMask (7) covers the three low bits, which hold one type from 1 to 5 as a
            /// number, not as separate bits. Read the type with &amp; ScheduleTypeMask rather than
            /// HasFlag: for example, ScheduleTypeDaily (3) passes HasFlag(ScheduleTypeManual)
            /// because 3 &amp; 1 is 1.
            /// </summary>
            ScheduleTypeMask = 7,
            
            ScheduleTypeManual = 1,
            
            ScheduleTypeOnce = 2,
            
            ScheduleTypeDaily = 3,
            
            ScheduleTypeWeekly = 4,
            
            ScheduleTypeMonthly = 5,
            
            /// <summary>
            /// DoNotRunOnBattery is the bit 65536, outside the mask, so ScheduleTypeWeekly |
            /// DoNotRunOnBattery is 65540, and 65540 &amp; ScheduleTypeMask is 4, which is
            /// ScheduleTypeWeekly.
            /// </summary>
            DoNotRunOnBattery = 65536,
        }
        
        [Serializable()]
        public enum State
        {
            
            /// <summary>
            /// The State values are plain codes with gaps (1, 2, 4, 10, 20, 40 and 41), and Created
            /// is another name for Manual (1).
            /// </summary>
            Manual = 1,
            
            ImportedLegacy = 2,
            
            Imported = 4,
            
            ManualDone = 10,
            
            ManualError = 20,
            
            ManualRestoreFull = 40,
            
            ManualRestorePartial = 41,

            // Other names for the members above
            Created = Manual,
        }
        
        [Serializable()]
        public enum TargetDeviceType
        {
            
            /// <summary>
            /// Device kinds 1 to 5; no member is 0.
            /// </summary>
            LocalDisc = 1,
            
            NetworkShare = 2,
            
            RemovableDisc = 3,
            
            Ftp = 4,
            
            BurnMedia = 5,
        }
        
        [Serializable()]
        public enum Type
        {
            
            /// <summary>
            /// Full and FullBackup both equal BackupFull (1), DiffBackup equals BackupDifferential
            /// (2), PATCHMGMT equals DontShow (4), and BackupImport is 5.
            /// </summary>
            BackupFull = 1,
            
            BackupDifferential = 2,
            
            DontShow = 4,
            
            BackupImport = 5,

            // Other names for the members above
            Full = BackupFull,
            FullBackup = BackupFull,
            DiffBackup = BackupDifferential,
            PATCHMGMT = DontShow,
        }
    }
}
