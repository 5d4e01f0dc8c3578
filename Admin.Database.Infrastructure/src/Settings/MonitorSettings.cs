/*
 * Holds the real-time monitor settings as nullable values serialized through data contracts, and
 * turns them into audit entries. MonitorSettings carries the settings plus a list of exclusions.
 * GetDefault fills in a baseline, and the copy constructor clones another instance and rebuilds
 * its exclusions. MonitorSettingsWithAuditing wraps one MonitorSettings. When the base class calls
 * WriteImplementationAuditingDataToList, it builds one AuditingData per feature area and one per
 * added or deleted exclusion. Each entry maps setting names to text. The base class drops any
 * entry that ends up with no data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Log;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabClient;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabClientextended;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings
{


    /// <summary>
    /// A null property means the setting is not given. Apart from MonitorExcludes, only
    /// HasBeastCapability and HasAmsiCapability are plain bools, so they default to false and
    /// always carry a value.
    /// </summary>
    [DataContract]
    public class MonitorSettings
    {
        [DataMember]
        public bool? Enabled { get; set; }

        [DataMember]
        public bool? UseHeuristic { get; set; }

        [DataMember]
        public bool? ScanArchives { get; set; }

        [DataMember]
        public TrayIconModeType? TrayIconMode { get; set; }

        [DataMember]
        public GuardParamScanMode? ScanMode { get; set; }

        [DataMember]
        public GuardParamActionType? ActionOnVirus { get; set; }

        [DataMember]
        public bool? ScanOnWrite { get; set; }

        [DataMember]
        public bool? ScanEmailArchives { get; set; }

        [DataMember]
        public bool? UserMayChangeGuard { get; set; }

        [DataMember]
        public bool? UserMayChangeEMail { get; set; }

        [DataMember]
        public bool? UserMayChangeWeb { get; set; }

        [DataMember]
        public bool? AlertUserOnVirus { get; set; }

        [DataMember]
        public GuardParamEngineType? Engines { get; set; }

        [DataMember]
        public FileTypeParam? FileTypes { get; set; }

        [DataMember]
        public bool? ScanMbrOnStartUp { get; set; }

        [DataMember]
        public bool? EnableExploitProtection { get; set; }

        [DataMember]
        public bool? EnableAntiRansomware { get; set; }

        [DataMember]
        public bool? NotifyUserOnRansomware { get; set; }

        [DataMember]
        public AntiRansomwareAction? ActionOnRansomware { get; set; }

        [DataMember]
        public bool? NotifyUserOnExploit { get; set; }

        [DataMember]
        public ExploitAction? ActionOnExploit { get; set; }

        [DataMember]
        public bool? AmsiEnabled { get; set; }

        [DataMember]
        public bool? AmsiNotifyUserEnabled { get; set; }

        [DataMember]
        public bool? ScanMbrOnMediumChange { get; set; }

        [DataMember]
        public GuardParamActionArchiveType? ActionOnInfectedArchive { get; set; }
        
        [DataMember]
        public bool? ScanNetworkAccess { get; set; }

        [DataMember]
        public int? MonitorFileLimit { get; set; }

        [DataMember]
        public int? MonitorArchiveLimit { get; set; }
        
        [DataMember]
        public bool? ScanDialerSpywareRiskware { get; set; }
        
        [DataMember]
        public bool? BehaviourBlockerEnabled { get; set; }
        
        [DataMember]
        public bool? BeastEnabled { get; set; }
        
        [DataMember]
        public DateTime? BeastAutoWhiteListEnabled_DateTime { get; set; }
        
        [DataMember]
        public bool? BeastAutoWhiteListEnabled { get; set; }
        
        [DataMember]
        public bool? NotifyUserOnBeastDetection { get; set; }
        
        [DataMember]
        public bool? NotifyUserOnDeepRayDetection { get; set; }
        
        [DataMember]
        public bool? KeyboardGuardEnabled { get; set; }

        [DataMember]
        public bool? DeepRayEnabled { get; set; }

        [DataMember]
        public bool HasBeastCapability { get; set; }

        [DataMember]
        public bool HasAmsiCapability { get; set; }

        /// <summary>
        /// Each exclusion carries Added and Deleted flags, which the auditing class reads to log
        /// changes. The list may be null, and both the copy constructor and the auditing code check
        /// for that.
        /// </summary>
        [DataMember]
        [CompareProperties(true, "IsUndef")]
        public List<ExcludeItem> MonitorExcludes { get; set; }

        [DataMember]
        public BehaviourBlockerActionType? BehaviourBlockerAction { get; set; }

        [DataMember]
        public BeastActionType? BeastAction { get; set; }

        /// <summary>
        /// Returns a new instance on each call, so a caller may change it without affecting later
        /// defaults. TrayIconMode and BeastAutoWhiteListEnabled_DateTime are not set and stay null,
        /// while MonitorExcludes starts as an empty list rather than null.
        /// </summary>
        public static MonitorSettings GetDefault()
        {
            var settings = new MonitorSettings
            {
                ActionOnInfectedArchive = GuardParamActionArchiveType.BlockFileAccess,
                ActionOnVirus = GuardParamActionType.CureQuarOnFail,
                AlertUserOnVirus = true,
                Enabled = true, 
                Engines = GuardParamEngineType.BothOptimized,
                ScanMode = GuardParamScanMode.ReadWrite,
                FileTypes = FileTypeParam.Default,
                ScanArchives = true,
                ScanDialerSpywareRiskware = true,
                ScanEmailArchives = false,
                ScanMbrOnMediumChange = true,
                ScanMbrOnStartUp = true,
                ScanNetworkAccess = true,
                ScanOnWrite = true,
                UseHeuristic = true,
                UserMayChangeGuard = false,
                UserMayChangeEMail = false,
                UserMayChangeWeb = false,

                EnableAntiRansomware = false,
                MonitorFileLimit = 0,
                MonitorArchiveLimit = 300,
                BehaviourBlockerEnabled = false,
                BeastEnabled = false,
                BeastAutoWhiteListEnabled = false,
                NotifyUserOnBeastDetection = false,
                AmsiEnabled = false,
                AmsiNotifyUserEnabled = false,
                KeyboardGuardEnabled = false,
                NotifyUserOnRansomware = false,
                ActionOnRansomware = AntiRansomwareAction.BlockAndReport,
                EnableExploitProtection = false,
                MonitorExcludes = new List<ExcludeItem>(),
                BehaviourBlockerAction = BehaviourBlockerActionType.OnlyReport,
                BeastAction = BeastActionType.OnlyReport,
                ActionOnExploit = ExploitAction.BlockProcess,
                NotifyUserOnExploit = false,
                DeepRayEnabled = true,
                NotifyUserOnDeepRayDetection = false,
                HasBeastCapability = false,
                HasAmsiCapability = false
            };

            return settings;
        }

        /// <summary>
        /// Leaves every nullable setting and MonitorExcludes null, and both capability flags false.
        /// Use GetDefault when a filled baseline is wanted.
        /// </summary>
        public MonitorSettings()
        {
        }

        /// <summary>
        /// Copies the settings of other one by one. MonitorExcludes gets a new list built from new
        /// ExcludeItem objects, so adding to or removing from one list leaves the other alone. A
        /// property added to the class must be added here too, or copies will lose it.
        /// </summary>
        public MonitorSettings(MonitorSettings other)
        {
            // A null source leaves the same state as the parameterless constructor.
            if (other == null)
                return;

            this.Enabled = other.Enabled;
            this.Engines = other.Engines;
            this.FileTypes = other.FileTypes;
            this.ActionOnVirus = other.ActionOnVirus;
            this.ActionOnInfectedArchive = other.ActionOnInfectedArchive;
            this.ScanMode = other.ScanMode;
            this.ScanOnWrite = other.ScanOnWrite;
            this.ScanNetworkAccess = other.ScanNetworkAccess;
            this.UseHeuristic = other.UseHeuristic;
            this.ScanArchives = other.ScanArchives;
            this.ScanEmailArchives = other.ScanEmailArchives;

            this.NotifyUserOnRansomware = other.NotifyUserOnRansomware;

            this.ScanMbrOnStartUp = other.ScanMbrOnStartUp;
            this.ScanMbrOnMediumChange = other.ScanMbrOnMediumChange;

            this.AlertUserOnVirus = other.AlertUserOnVirus;
            this.ScanDialerSpywareRiskware = other.ScanDialerSpywareRiskware;
            this.UserMayChangeGuard = other.UserMayChangeGuard;
            
            this.EnableAntiRansomware = other.EnableAntiRansomware;
            this.ActionOnRansomware = other.ActionOnRansomware;

            this.UserMayChangeEMail = other.UserMayChangeEMail;
            this.EnableExploitProtection = other.EnableExploitProtection;
            this.UserMayChangeWeb = other.UserMayChangeWeb;

            this.BehaviourBlockerEnabled = other.BehaviourBlockerEnabled;
            this.BehaviourBlockerAction = other.BehaviourBlockerAction;

            this.BeastEnabled = other.BeastEnabled;
            this.BeastAutoWhiteListEnabled = other.BeastAutoWhiteListEnabled;
            this.BeastAutoWhiteListEnabled_DateTime = other.BeastAutoWhiteListEnabled_DateTime;
            this.NotifyUserOnBeastDetection = other.NotifyUserOnBeastDetection;

            this.AmsiEnabled = other.AmsiEnabled;
            this.AmsiNotifyUserEnabled = other.AmsiNotifyUserEnabled;

            this.BeastAction = other.BeastAction;

            this.KeyboardGuardEnabled = other.KeyboardGuardEnabled;

            this.MonitorFileLimit = other.MonitorFileLimit;
            this.MonitorArchiveLimit = other.MonitorArchiveLimit;
            this.TrayIconMode = other.TrayIconMode;

            this.ActionOnExploit = other.ActionOnExploit;
            this.NotifyUserOnExploit = other.NotifyUserOnExploit;

            this.DeepRayEnabled = other.DeepRayEnabled;
            this.NotifyUserOnDeepRayDetection = other.NotifyUserOnDeepRayDetection;

            this.HasBeastCapability = other.HasBeastCapability;
            this.HasAmsiCapability = other.HasAmsiCapability;

            // When the source list is null, MonitorExcludes stays null rather than becoming empty.
            if (other.MonitorExcludes != null)
                this.MonitorExcludes = other.MonitorExcludes.Select(item => new ExcludeItem(item)).ToList();
        }
    }

    /// <summary>
    /// Pairs a MonitorSettings with the node context from SettingsWithAuditing. MonitorSettings
    /// must be set before GetAuditingData runs, because every builder below reads it without a null
    /// check.
    /// </summary>
    [DataContract]
    public class MonitorSettingsWithAuditing : SettingsWithAuditing
    {
        [DataMember]
        public MonitorSettings MonitorSettings { get; set; }

        /// <summary>
        /// Entries come out in this order: the general monitor entry, one per added exclusion, one
        /// per deleted exclusion, then antiransomware, behaviour blocker, Beast, exploit
        /// protection, keyboard guard, AMSI and DeepRay. WriteAuditingData silently drops any of
        /// them that hold no data.
        /// </summary>
        protected override void WriteImplementationAuditingDataToList()
        {
            this.WriteAuditingData(this.GetMonitorAuditingData());

            if (this.MonitorSettings.MonitorExcludes != null)
            {
                // An exclusion flagged both Added and Deleted produces an entry in each of the two
                // loops.
                foreach (var item in this.MonitorSettings.MonitorExcludes.Where(m => m.Added))
                {
                    this.WriteAuditingData(this.GetMonitorExcludesAddedAuditingData(item));
                }

                foreach (var item in this.MonitorSettings.MonitorExcludes.Where(m => m.Deleted))
                {
                    this.WriteAuditingData(this.GetMonitorExcludesDeletedAuditingData(item));
                }
            }

            this.WriteAuditingData(this.GetAntiRansomwareAuditingData());
            this.WriteAuditingData(this.GetBehaviorBlockerData());
            this.WriteAuditingData(this.GetBeastAuditingData());
            this.WriteAuditingData(this.GetExploitProtectionAuditingData());
            this.WriteAuditingData(this.GetKeyboardGuardAuditingData());
            this.WriteAuditingData(this.GetAmsiAuditingData());
            this.WriteAuditingData(this.GetDeepRayAuditingData());
        }

        /// <summary>
        /// Values are turned to text through a ToString(null) call, and SetAuditingData then skips
        /// any value whose text is null.
        /// </summary>
        private AuditingData GetBeastAuditingData()
        {
            var result = this.CreateAuditingData(AuditingDataType.Beast);

            var setings = new Dictionary<string, string>
            {
                { "Enabled", this.MonitorSettings.BeastEnabled.ToString(null) },
                { "BeastAction", this.MonitorSettings.BeastAction.ToString(null) },
                { "NotifyUserOnBeastDetection", this.MonitorSettings.NotifyUserOnBeastDetection.ToString(null) },
                { "BeastAutoWhiteListEnabled", this.MonitorSettings.BeastAutoWhiteListEnabled.ToString(null) },
                { "BeastAutoWhiteListEnabled_DateTime", this.MonitorSettings.BeastAutoWhiteListEnabled_DateTime.ToString(null) }
            };
            
            this.SetAuditingData(result, setings);

            return result;
        }

        /// <summary>
        /// Logs the DeepRay switch and its notification flag, filtered the same way as the Beast
        /// entry.
        /// </summary>
        private AuditingData GetDeepRayAuditingData()
        {
            var result = this.CreateAuditingData(AuditingDataType.DeepRay);

            var setings = new Dictionary<string, string>
            {
                {"Enabled", this.MonitorSettings.DeepRayEnabled.ToString(null)},
                {"NotifyUserOnDeepRayDetection", this.MonitorSettings.NotifyUserOnDeepRayDetection.ToString(null)}
            };

            this.SetAuditingData(result, setings);

            return result;
        }

        /// <summary>
        /// Records one removed exclusion: the Deleted flag itself, its type, its definition and
        /// IsDefinedForSelectedNetgroupID.
        /// </summary>
        private AuditingData GetMonitorExcludesDeletedAuditingData(ExcludeItem excludeItem)
        {
            var result = this.CreateAuditingData(AuditingDataType.MonitorExcludesDeleted);

            result.Data.Add("Deleted", excludeItem.Deleted.ToString());
            result.Data.Add("Type", excludeItem.Type.ToString());
            result.Data.Add("Definition", excludeItem.Definition);
            result.Data.Add("IsDefinedForSelectedNetgroupID", excludeItem.IsDefinedForSelectedNetgroupID.ToString());

            return result;
        }

        /// <summary>
        /// Mirrors the deleted-exclusion entry, but under MonitorExcludesAdded and with the Added
        /// flag.
        /// </summary>
        private AuditingData GetMonitorExcludesAddedAuditingData(ExcludeItem excludeItem)
        {
            var result = this.CreateAuditingData(AuditingDataType.MonitorExcludesAdded);

            result.Data.Add("Added", excludeItem.Added.ToString());
            result.Data.Add("Type", excludeItem.Type.ToString());
            result.Data.Add("Definition", excludeItem.Definition);
            result.Data.Add("IsDefinedForSelectedNetgroupID", excludeItem.IsDefinedForSelectedNetgroupID.ToString());

            return result;
        }

        /// <summary>
        /// Covers the core scanner settings. ScanOnWrite, MonitorFileLimit, TrayIconMode, the
        /// UserMayChange flags and the capability flags are not part of this entry.
        /// </summary>
        private AuditingData GetMonitorAuditingData()
        {
            var result = this.CreateAuditingData(AuditingDataType.Monitor);

            var settings = new Dictionary<string, string>
            {
                { "Enabled", this.MonitorSettings.Enabled.ToString(null) },
                { "Engines", this.MonitorSettings.Engines.ToString(null) },
                { "ScanMode", this.MonitorSettings.ScanMode.ToString(null) },
                { "FileTypes", this.MonitorSettings.FileTypes.ToString(null) },
                { "ScanNetworkAccess", this.MonitorSettings.ScanNetworkAccess.ToString(null) },
                { "UseHeuristic", this.MonitorSettings.UseHeuristic.ToString(null) },
                { "ScanArchives", this.MonitorSettings.ScanArchives.ToString(null) },
                { "MonitorArchiveLimit", this.MonitorSettings.MonitorArchiveLimit.ToString(null) },
                { "ScanEmailArchives", this.MonitorSettings.ScanEmailArchives.ToString(null) },
                { "ScanMbrOnStartUp", this.MonitorSettings.ScanMbrOnStartUp.ToString(null) },
                { "ScanMbrOnMediumChange", this.MonitorSettings.ScanMbrOnMediumChange.ToString(null) },
                { "ScanDialerSpywareRiskware", this.MonitorSettings.ScanDialerSpywareRiskware.ToString(null) },
                { "AlertUserOnVirus", this.MonitorSettings.AlertUserOnVirus.ToString(null) },
            };

            // Actions are logged as a prefixed enum name, so the default CureQuarOnFail gives
            // "MonitorActionType_CureQuarOnFail". The HasValue check keeps an unset action out
            // entirely instead of logging a bare prefix.
            if (this.MonitorSettings.ActionOnVirus.HasValue)
                settings.Add("ActionOnVirus", "MonitorActionType" + "_" + this.MonitorSettings.ActionOnVirus);

            // The archive action uses the same MonitorActionType prefix, so the default
            // BlockFileAccess gives "MonitorActionType_BlockFileAccess".
            if (this.MonitorSettings.ActionOnInfectedArchive.HasValue)
                settings.Add("ActionOnInfectedArchive", "MonitorActionType" + "_" + this.MonitorSettings.ActionOnInfectedArchive);

            this.SetAuditingData(result, settings);

            return result;
        }

        /// <summary>
        /// A value is added only when it is set, so a null value adds nothing, and an entry left
        /// empty is dropped by WriteAuditingData.
        /// </summary>
        private AuditingData GetAntiRansomwareAuditingData()
        {
            var result = this.CreateAuditingData(AuditingDataType.AntiRansomware);

            if (this.MonitorSettings.EnableAntiRansomware != null)
                result.Data.Add("Enabled", this.MonitorSettings.EnableAntiRansomware.Value.ToString());

            if (this.MonitorSettings.NotifyUserOnRansomware != null)
                result.Data.Add("AntiRansomwareNotifyUserOn", this.MonitorSettings.NotifyUserOnRansomware.Value.ToString());

            // No separator is used here, so the default BlockAndReport becomes
            // "AntiRansomwareActionOnBlockAndReport".
            if (this.MonitorSettings.ActionOnRansomware != null)
                result.Data.Add("AntiRansomwareActionOn", "AntiRansomwareActionOn" + this.MonitorSettings.ActionOnRansomware.Value);

            return result;
        }

        private AuditingData GetBehaviorBlockerData()
        {
            var result = this.CreateAuditingData(AuditingDataType.BehaviorBlocker);

            if (this.MonitorSettings.BehaviourBlockerEnabled != null)
                result.Data.Add("Enabled", this.MonitorSettings.BehaviourBlockerEnabled.Value.ToString());

            // Concatenating the nullable directly still yields the enum name, so the default gives
            // "BehaviourBlockerActionOnOnlyReport".
            if (this.MonitorSettings.BehaviourBlockerAction != null)
                result.Data.Add("BehaviourBlockerActionOn", "BehaviourBlockerActionOn" + this.MonitorSettings.BehaviourBlockerAction);

            return result;
        }

        private AuditingData GetExploitProtectionAuditingData()
        {
            var result = this.CreateAuditingData(AuditingDataType.ExploitProtection);

            if (this.MonitorSettings.EnableExploitProtection != null)
                result.Data.Add("Enabled", this.MonitorSettings.EnableExploitProtection.Value.ToString());


            if (this.MonitorSettings.NotifyUserOnExploit != null)
                result.Data.Add("ExploitProtectionNotifyUserOn", this.MonitorSettings.NotifyUserOnExploit.Value.ToString());

            // The default BlockProcess gives "ExploitProtectionActionOnBlockProcess".
            if (this.MonitorSettings.ActionOnExploit != null)
                result.Data.Add("ExploitProtectionActionOn", "ExploitProtectionActionOn" + this.MonitorSettings.ActionOnExploit.Value);

            return result;
        }

        /// <summary>
        /// Only the enabled flag is audited here. A null KeyboardGuardEnabled leaves the entry
        /// without data, so it is dropped.
        /// </summary>
        private AuditingData GetKeyboardGuardAuditingData()
        {
            var result = this.CreateAuditingData(AuditingDataType.KeyboardGuard);

            if (this.MonitorSettings.KeyboardGuardEnabled != null)
                result.Data.Add("Enabled", this.MonitorSettings.KeyboardGuardEnabled.Value.ToString());

            return result;
        }

        /// <summary>
        /// Logs the AMSI switch and its notification flag. HasAmsiCapability is not included.
        /// </summary>
        private AuditingData GetAmsiAuditingData()
        {
            var result = this.CreateAuditingData(AuditingDataType.Amsi);

            if (this.MonitorSettings.AmsiEnabled != null)
                result.Data.Add("Enabled", this.MonitorSettings.AmsiEnabled.Value.ToString());

            if (this.MonitorSettings.AmsiNotifyUserEnabled != null)
                result.Data.Add("AmsiNotifyUserEnabled", this.MonitorSettings.AmsiNotifyUserEnabled.Value.ToString());

            return result;
        }
    }
}
