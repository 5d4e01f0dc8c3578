/*
 * Declares the data contracts the admin server exchanges for protection settings. They are plain
 * classes in which every property is a [DataMember], so DataContractSerializer writes all of them
 * under one shared XML namespace. Each Get*SettingsResult bundles three parts: a Settings object,
 * a parallel object of bool conflict flags, and a ConflictClients list of DiffNetgroupItem. The
 * settings classes hold mostly nullable values, while the conflict classes use plain bools whose
 * names mostly repeat a setting with Conflict appended. No class has a constructor or logic, so
 * every property starts at its type's default (null, false or 0) until it is set.
 */
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Protection
{
    /// <summary>
    /// Holds one bool flag per e-mail setting, plus SettingsApplied. Most names are a setting name
    /// with Conflict appended, but some differ: MailUserNotifyConflict sits beside
    /// EnableMailNotification, OutbreakShieldConflict beside EnableOutbreakShield and
    /// OutlookPluginConflict beside EnableOutlookPlugin, so match them by hand when adding a
    /// setting. No DataMember sets Name or Order. Each property name is therefore its element name,
    /// and the serializer writes elements alphabetically, so renaming any property changes the wire
    /// contract.
    /// </summary>
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class EMailConflictSettings
    {
        /// <summary>
        /// Like every flag here, this is a non-nullable bool that starts false, so a new instance
        /// reports no conflicts until code sets a flag.
        /// </summary>
        [DataMember]
        public bool AddReportInfectedConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool AddReportOutgoingConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool AddVirusInfoOutgoingConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool AddVirusNewsOutgoingConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool DeleteIfCureFailsConflict
        {
            get;
            set;
        }

        /// <summary>
        /// ImapPortConflict, Pop3PortConflict, SmtpPortConflict and the Process* and Timeout* flags
        /// line up with members of MailPortViewOptions, not MailParam.
        /// </summary>
        [DataMember]
        public bool ImapPortConflict
        {
            get;
            set;
        }

        /// <summary>
        /// IntervalDLConflict and ModusDLConflict line up with the two members of MailProxyParam,
        /// the third object nested in EMailSettings.
        /// </summary>
        [DataMember]
        public bool IntervalDLConflict
        {
            get;
            set;
        }

        /// <summary>
        /// MailActionConflict and MailEngineConflict line up with the int? MailAction and
        /// MailEngine values in MailParam.
        /// </summary>
        [DataMember]
        public bool MailActionConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool MailEngineConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool MailProtectionEnabledConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool MailUserNotifyConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool ModusDLConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool OutbreakShieldConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool OutlookPluginConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool Pop3PortConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool ProcessImapConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool ProcessPop3Conflict
        {
            get;
            set;
        }

        [DataMember]
        public bool ProcessSmtpConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool ScanOutgoingConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool ScanReceivedConflict
        {
            get;
            set;
        }

        /// <summary>
        /// SettingsApplied is the only member here without the Conflict suffix;
        /// WebSettingsConflicts and MonitorSettings declare a member of the same name.
        /// </summary>
        [DataMember]
        public bool SettingsApplied
        {
            get;
            set;
        }

        [DataMember]
        public bool SmtpPortConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool TimeoutImapConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool TimeoutPop3Conflict
        {
            get;
            set;
        }

        [DataMember]
        public bool TimeoutSmtpConflict
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Splits the e-mail settings across three nested objects (MailParam, MailPortViewOptions and
    /// MailProxyParam) plus two top-level values. The nested references start null, so each must be
    /// checked or assigned before its members are read.
    /// </summary>
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class EMailSettings
    {
        /// <summary>
        /// HttpPort is a string, unlike the int? mail ports in MailPortViewOptions; WebSettings
        /// declares a member with the same name and type.
        /// </summary>
        [DataMember]
        public string HttpPort
        {
            get;
            set;
        }

        /// <summary>
        /// IsCloseGap is a plain bool, so it is always serialized as true or false and can never be
        /// absent.
        /// </summary>
        [DataMember]
        public bool IsCloseGap
        {
            get;
            set;
        }

        [DataMember]
        public MailParam MailParam
        {
            get;
            set;
        }

        [DataMember]
        public MailPortViewOptions MailPortViewOptions
        {
            get;
            set;
        }

        [DataMember]
        public MailProxyParam MailProxyParam
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Describes one exclusion entry. It carries its own Added and Deleted bools, the same pair
    /// FolderItem has; these are two independent fields, not one state value. Lists of this type
    /// appear both in GetMonitorSettingsResult and in MonitorSettings.
    /// </summary>
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class ExcludeItem
    {
        [DataMember]
        public bool Added
        {
            get;
            set;
        }

        [DataMember]
        public string Definition
        {
            get;
            set;
        }

        [DataMember]
        public bool Deleted
        {
            get;
            set;
        }

        [DataMember]
        public bool IsDefinedForSelectedNetgroupID
        {
            get;
            set;
        }

        /// <summary>
        /// Type is a raw int, not an enum, so any integer deserializes into it without a check.
        /// </summary>
        [DataMember]
        public int Type
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Describes one exploit-protection whitelist entry, keyed by an int ID. It has the same ID and
    /// TenantId shape as WebWhitelistItem.
    /// </summary>
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class ExploitProtectionWhitelistItem
    {
        [DataMember]
        public string ApplicationName
        {
            get;
            set;
        }

        [DataMember]
        public string Hash
        {
            get;
            set;
        }

        /// <summary>
        /// An unset ID reads as 0 because int defaults to zero; nothing in the type tells an
        /// unassigned ID apart from a real 0.
        /// </summary>
        [DataMember]
        public int ID
        {
            get;
            set;
        }

        [DataMember]
        public string ModuleName
        {
            get;
            set;
        }

        [DataMember]
        public string ProcessName
        {
            get;
            set;
        }

        /// <summary>
        /// TenantId is a nullable long. When it is null, the serializer still emits the element,
        /// marked nil, because EmitDefaultValue keeps its default of true.
        /// </summary>
        [DataMember]
        public long? TenantId
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Shares the Added, Deleted and IsDefinedForSelectedNetgroupID trio with ExcludeItem, but
    /// keeps the entry in the Folder string and has an IsUndef flag instead of an int Type.
    /// </summary>
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class FolderItem
    {
        [DataMember]
        public bool Added
        {
            get;
            set;
        }

        [DataMember]
        public bool Deleted
        {
            get;
            set;
        }

        [DataMember]
        public string Folder
        {
            get;
            set;
        }

        [DataMember]
        public bool IsDefinedForSelectedNetgroupID
        {
            get;
            set;
        }

        [DataMember]
        public bool IsUndef
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Has the same three-part shape as the other Get*SettingsResult classes: ConflictClients,
    /// ConflictSettings and Settings. Here they are typed as AntiSpamConflictSettings and
    /// AntiSpamSettings.
    /// </summary>
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class GetAntiSpamSettingsResult
    {
        /// <summary>
        /// Starts as null, not as an empty list, so callers should check it or assign a list before
        /// iterating or adding.
        /// </summary>
        [DataMember]
        public List<DiffNetgroupItem> ConflictClients
        {
            get;
            set;
        }

        [DataMember]
        public AntiSpamConflictSettings ConflictSettings
        {
            get;
            set;
        }

        [DataMember]
        public AntiSpamSettings Settings
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Has the same three-part result shape, carrying ClientConflictSettings and ClientSettings.
    /// </summary>
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class GetClientSettingsResult
    {
        [DataMember]
        public List<DiffNetgroupItem> ConflictClients
        {
            get;
            set;
        }

        [DataMember]
        public ClientConflictSettings ConflictSettings
        {
            get;
            set;
        }

        [DataMember]
        public ClientSettings Settings
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Pairs EMailConflictSettings with EMailSettings, so each conflict flag can be read beside the
    /// setting it names.
    /// </summary>
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class GetEMailSettingsResult
    {
        [DataMember]
        public List<DiffNetgroupItem> ConflictClients
        {
            get;
            set;
        }

        [DataMember]
        public EMailConflictSettings ConflictSettings
        {
            get;
            set;
        }

        [DataMember]
        public EMailSettings Settings
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Adds a fourth member, MonitorExcluds, to the usual three parts. MonitorSettings also carries
    /// its own MonitorExcludes list, so ExcludeItem lists travel in two places in one result.
    /// </summary>
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class GetMonitorSettingsResult
    {
        [DataMember]
        public List<DiffNetgroupItem> ConflictClients
        {
            get;
            set;
        }

        [DataMember]
        public MonitorConflictSettings ConflictSettings
        {
            get;
            set;
        }

        /// <summary>
        /// The spelling MonitorExcluds is also the element name, so changing it changes the
        /// contract and stops matching peers that still use this name.
        /// </summary>
        [DataMember]
        public List<ExcludeItem> MonitorExcluds
        {
            get;
            set;
        }

        [DataMember]
        public MonitorSettings Settings
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Follows the same result shape, but its conflict type is named WebSettingsConflicts, not a
    /// *ConflictSettings name like the others.
    /// </summary>
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class GetWebSettingsResult
    {
        [DataMember]
        public List<DiffNetgroupItem> ConflictClients
        {
            get;
            set;
        }

        [DataMember]
        public WebSettingsConflicts ConflictSettings
        {
            get;
            set;
        }

        [DataMember]
        public WebSettings Settings
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Every member is nullable (bool? or int?), so each setting can be left unset on its own. A
    /// null value serializes as a nil element because EmitDefaultValue stays true.
    /// </summary>
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class MailParam
    {
        [DataMember]
        public bool? AddReportInfected
        {
            get;
            set;
        }

        [DataMember]
        public bool? AddReportOutgoing
        {
            get;
            set;
        }

        [DataMember]
        public bool? AddVirusInfoOutgoing
        {
            get;
            set;
        }

        [DataMember]
        public bool? AddVirusNewsOutgoing
        {
            get;
            set;
        }

        [DataMember]
        public bool? DeleteIfCureFails
        {
            get;
            set;
        }

        [DataMember]
        public bool? EnableMailNotification
        {
            get;
            set;
        }

        [DataMember]
        public bool? EnableOutbreakShield
        {
            get;
            set;
        }

        [DataMember]
        public bool? EnableOutlookPlugin
        {
            get;
            set;
        }

        /// <summary>
        /// MailAction and MailEngine are raw int? values; the type places no range or enum check on
        /// them.
        /// </summary>
        [DataMember]
        public int? MailAction
        {
            get;
            set;
        }

        [DataMember]
        public int? MailEngine
        {
            get;
            set;
        }

        [DataMember]
        public bool? MailProtectionEnabled
        {
            get;
            set;
        }

        [DataMember]
        public bool? ScanOutgoing
        {
            get;
            set;
        }

        [DataMember]
        public bool? ScanReceived
        {
            get;
            set;
        }
    }

    /// <summary>
    /// All members are nullable. The three ports are int? with no range check in the type, so any
    /// integer, negative ones included, passes serialization unchanged.
    /// </summary>
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class MailPortViewOptions
    {
        [DataMember]
        public int? ImapPort
        {
            get;
            set;
        }

        [DataMember]
        public int? Pop3Port
        {
            get;
            set;
        }

        [DataMember]
        public bool? ProcessImap
        {
            get;
            set;
        }

        [DataMember]
        public bool? ProcessPop3
        {
            get;
            set;
        }

        [DataMember]
        public bool? ProcessSmtp
        {
            get;
            set;
        }

        [DataMember]
        public int? SmtpPort
        {
            get;
            set;
        }

        /// <summary>
        /// TimeoutImap, TimeoutPop3 and TimeoutSmtp are bool? flags, not durations; no timeout
        /// length is carried here.
        /// </summary>
        [DataMember]
        public bool? TimeoutImap
        {
            get;
            set;
        }

        [DataMember]
        public bool? TimeoutPop3
        {
            get;
            set;
        }

        [DataMember]
        public bool? TimeoutSmtp
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Groups the two proxy values that EMailConflictSettings flags as IntervalDLConflict and
    /// ModusDLConflict.
    /// </summary>
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class MailProxyParam
    {
        [DataMember]
        public int? IntervalDL
        {
            get;
            set;
        }

        /// <summary>
        /// Unlike IntervalDL, ModusDL is not declared with ?, so it never has the nullable-wrapper
        /// null that the other proxy and mail values can have.
        /// </summary>
        [DataMember]
        public ClientParamEMailOptionsModusDLType ModusDL
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Identifies one server entry by NetgroupId and Name. ServerType uses the NetgroupType type
    /// nested in TabNetgroup; an unset NetgroupId reads as 0.
    /// </summary>
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class MmsItem
    {
        [DataMember]
        public string Name
        {
            get;
            set;
        }

        [DataMember]
        public int NetgroupId
        {
            get;
            set;
        }

        [DataMember]
        public TabNetgroup.NetgroupType ServerType
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Has no SettingsApplied flag; MonitorSettings carries that member instead. Most flags repeat
    /// a MonitorSettings member name with Conflict appended, but several differ:
    /// CheckNetworkAccessConflict sits beside ScanNetworkAccess, CheckSystemAreaOnStartConflict and
    /// CheckSystemAreaOnMediaChangeConflict beside ScanMbrOnStartUp and ScanMbrOnMediumChange,
    /// EngineTypeConflict beside Engines, TrayModeConflict beside TrayIconMode, and the three
    /// UserMayChange*OptionsConflict flags beside the three UserMayChange* settings.
    /// </summary>
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class MonitorConflictSettings
    {
        [DataMember]
        public bool ActionOnExploitConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool ActionOnInfectedArchiveConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool ActionOnRansomwareConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool ActionOnVirusConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool AmsiEnabledConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool AmsiNotifyUserEnabledConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool BehaviourBlockerActionConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool BehaviourBlockerEnabledConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool BeastActionConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool BeastEnabledConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool BeastAutoWhiteListEnabledConflict
        {
            get;
            set;
        }

        /// <summary>
        /// The underscore follows the DateTime? member BeastAutoWhiteListEnabled_DateTime and is
        /// part of the element name, so it must stay for both members to keep matching.
        /// </summary>
        [DataMember]
        public bool BeastAutoWhiteListEnabled_DateTimeConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool NotifyUserOnBeastDetectionConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool CheckNetworkAccessConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool CheckSystemAreaOnMediaChangeConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool CheckSystemAreaOnStartConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool DeepRayEnabledConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool NotifyUserOnDeepRayDetectionConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool EnableAntiRansomwareConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool EnableExploitProtectionConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool EngineTypeConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool FileTypesConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool KeyboardGuardEnabledConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool MaxFileSizeConflict
        {
            get;
            set;
        }

        /// <summary>
        /// MonitorArchiveLimitConflict and MonitorFileLimitConflict line up with the int? limits of
        /// the same base name in MonitorSettings.
        /// </summary>
        [DataMember]
        public bool MonitorArchiveLimitConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool MonitorFileLimitConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool MonitorEnabledConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool NotifyUserOnExploitConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool NotifyUserOnInfectionConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool NotifyUserOnRansomwareConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool ScanArchivesConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool ScanDialerSpywareRiskwareConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool ScanEMailArchivesConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool ScanModeConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool TrayModeConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool UseHeuristicConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool UserMayChangeEMailOptionsConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool UserMayChangeMonitorOptionsConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool UserMayChangeWebOptionsConflict
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Mixes nullable setting values with five plain bools: AppCtrlEnabled, ContainsCloseGapClient,
    /// HasBeastCapability, HasAmsiCapability and SettingsApplied. Those five are always serialized
    /// as true or false and read as false when unset. The int? members such as ActionOnVirus,
    /// ScanMode and TrayIconMode are raw integers with no enum or range check in the type.
    /// </summary>
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class MonitorSettings
    {
        [DataMember]
        public int? ActionOnExploit
        {
            get;
            set;
        }

        [DataMember]
        public int? ActionOnInfectedArchive
        {
            get;
            set;
        }

        [DataMember]
        public int? ActionOnRansomware
        {
            get;
            set;
        }

        [DataMember]
        public int? ActionOnVirus
        {
            get;
            set;
        }

        [DataMember]
        public bool? AlertUserOnVirus
        {
            get;
            set;
        }

        [DataMember]
        public bool? AmsiEnabled
        {
            get;
            set;
        }

        [DataMember]
        public bool? AmsiNotifyUserEnabled
        {
            get;
            set;
        }

        [DataMember]
        public bool AppCtrlEnabled
        {
            get;
            set;
        }

        [DataMember]
        public int? BeastAction
        {
            get;
            set;
        }

        [DataMember]
        public bool? BeastAutoWhiteListEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// This nullable timestamp sits beside the bool? BeastAutoWhiteListEnabled; either can be
        /// null on its own, since the type does not tie them together.
        /// </summary>
        [DataMember]
        public DateTime? BeastAutoWhiteListEnabled_DateTime
        {
            get;
            set;
        }

        [DataMember]
        public bool? BeastEnabled
        {
            get;
            set;
        }

        [DataMember]
        public int? BehaviourBlockerAction
        {
            get;
            set;
        }

        [DataMember]
        public bool? BehaviourBlockerEnabled
        {
            get;
            set;
        }

        [DataMember]
        public bool ContainsCloseGapClient
        {
            get;
            set;
        }

        [DataMember]
        public bool? DeepRayEnabled
        {
            get;
            set;
        }

        [DataMember]
        public bool? EnableAntiRansomware
        {
            get;
            set;
        }

        [DataMember]
        public bool? Enabled
        {
            get;
            set;
        }

        [DataMember]
        public bool? EnableExploitProtection
        {
            get;
            set;
        }

        /// <summary>
        /// Engines and FileTypes are raw int? values; the type does not say whether they are
        /// counts, codes or bit sets.
        /// </summary>
        [DataMember]
        public int? Engines
        {
            get;
            set;
        }

        [DataMember]
        public int? FileTypes
        {
            get;
            set;
        }

        [DataMember]
        public bool HasBeastCapability
        {
            get;
            set;
        }

        [DataMember]
        public bool HasAmsiCapability
        {
            get;
            set;
        }

        [DataMember]
        public bool? KeyboardGuardEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// MonitorArchiveLimit and MonitorFileLimit are int? with no unit or range given in the
        /// type.
        /// </summary>
        [DataMember]
        public int? MonitorArchiveLimit
        {
            get;
            set;
        }

        /// <summary>
        /// Starts null like every list here. It holds the same ExcludeItem type that
        /// GetMonitorSettingsResult sends separately as MonitorExcluds.
        /// </summary>
        [DataMember]
        public List<ExcludeItem> MonitorExcludes
        {
            get;
            set;
        }

        [DataMember]
        public int? MonitorFileLimit
        {
            get;
            set;
        }

        [DataMember]
        public bool? NotifyUserOnBeastDetection
        {
            get;
            set;
        }

        [DataMember]
        public bool? NotifyUserOnDeepRayDetection
        {
            get;
            set;
        }

        [DataMember]
        public bool? NotifyUserOnExploit
        {
            get;
            set;
        }

        [DataMember]
        public bool? NotifyUserOnRansomware
        {
            get;
            set;
        }

        [DataMember]
        public bool? ScanArchives
        {
            get;
            set;
        }

        [DataMember]
        public bool? ScanDialerSpywareRiskware
        {
            get;
            set;
        }

        [DataMember]
        public bool? ScanEmailArchives
        {
            get;
            set;
        }

        [DataMember]
        public bool? ScanMbrOnMediumChange
        {
            get;
            set;
        }

        [DataMember]
        public bool? ScanMbrOnStartUp
        {
            get;
            set;
        }

        [DataMember]
        public int? ScanMode
        {
            get;
            set;
        }

        [DataMember]
        public bool? ScanNetworkAccess
        {
            get;
            set;
        }

        [DataMember]
        public bool? ScanOnWrite
        {
            get;
            set;
        }

        [DataMember]
        public bool SettingsApplied
        {
            get;
            set;
        }

        [DataMember]
        public int? TrayIconMode
        {
            get;
            set;
        }

        [DataMember]
        public bool? UseHeuristic
        {
            get;
            set;
        }

        [DataMember]
        public bool? UserMayChangeEMail
        {
            get;
            set;
        }

        [DataMember]
        public bool? UserMayChangeGuard
        {
            get;
            set;
        }

        [DataMember]
        public bool? UserMayChangeWeb
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Holds the web protection values. Most members are nullable, ClientExtendedParam is a nested
    /// object that starts null, and HasWebExtensionCapability is the only plain bool, so it is
    /// always sent.
    /// </summary>
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class WebSettings
    {
        /// <summary>
        /// AVAuditSizeLimitSize is an int? with no unit stated in the type.
        /// </summary>
        [DataMember]
        public int? AVAuditSizeLimitSize
        {
            get;
            set;
        }

        [DataMember]
        public ClientExtendedParam ClientExtendedParam
        {
            get;
            set;
        }

        [DataMember]
        public bool? EnableBankGuard
        {
            get;
            set;
        }

        // Gets or sets a value indicating whether the web extension is enabled.
        [DataMember]
        public bool? WebExtensionEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// Sits beside WebExtensionEnabled in the same way HasBeastCapability and HasAmsiCapability
        /// sit in MonitorSettings.
        /// </summary>
        [DataMember]
        public bool HasWebExtensionCapability
        {
            get;
            set;
        }

        [DataMember]
        public string HttpPort
        {
            get;
            set;
        }

        [DataMember]
        public bool? UseWebContent
        {
            get;
            set;
        }

        [DataMember]
        public bool? UseWebTime
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Holds the web conflict flags plus SettingsApplied. Four flags repeat a WebSettings member
    /// name with Conflict appended: AVAuditSizeLimitSize, EnableBankGuard, WebExtensionEnabled and
    /// HttpPort. The other five (AccessControlEnabled, ContentControlEnabled, HttpAvoidTimeout,
    /// HttpAVScanSizeLimit and HttpScanEnabled) have no member of matching name in WebSettings.
    /// </summary>
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class WebSettingsConflicts
    {
        [DataMember]
        public bool AccessControlEnabledConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool AVAuditSizeLimitSizeConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool ContentControlEnabledConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool EnableBankGuardConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool WebExtensionEnabledConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool HttpAvoidTimeoutConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool HttpAVScanSizeLimitConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool HttpPortConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool HttpScanEnabledConflict
        {
            get;
            set;
        }

        [DataMember]
        public bool SettingsApplied
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Describes one web whitelist entry. DateAdded is nullable, so an entry can be sent without a
    /// timestamp; ID and TenantId follow the same shape as ExploitProtectionWhitelistItem.
    /// </summary>
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class WebWhitelistItem
    {
        [DataMember]
        public DateTime? DateAdded
        {
            get;
            set;
        }

        [DataMember]
        public string Description
        {
            get;
            set;
        }

        [DataMember]
        public int ID
        {
            get;
            set;
        }

        /// <summary>
        /// Url is a plain string; the type does not check its format or require it to be non-empty.
        /// </summary>
        [DataMember]
        public string Url
        {
            get;
            set;
        }

        [DataMember]
        public long? TenantId
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Carries three separate lists (add, delete and update) of WebWhitelistItem in one parameter.
    /// Each list starts null, and the type itself does not compare IDs within or across the lists.
    /// </summary>
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class ApplyWebWhitelistItemsParam
    {
        [DataMember]
        public List<WebWhitelistItem> AddWebWhitelistItems
        {
            get;
            set;
        }

        [DataMember]
        public List<WebWhitelistItem> DeleteWebWhitelistItems
        {
            get;
            set;
        }

        [DataMember]
        public List<WebWhitelistItem> UpdateWebWhitelistItems
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Pairs a File string with a SendFileToAmbulanceReason value; the type does not check that
    /// File is non-null or non-empty.
    /// </summary>
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class SendQuarantineFileParam
    {
        [DataMember]
        public string File
        {
            get;
            set;
        }

        [DataMember]
        public SendFileToAmbulanceReason Reason
        {
            get;
            set;
        }
    }
    
    /// <summary>
    /// Returns two independent bools. If either element is missing when a message is deserialized,
    /// the serializer leaves that field at its default of false.
    /// </summary>
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class SendQuarantineFileResult
    {
        [DataMember]
        public bool CheckMailSettings
        {
            get;
            set;
        }

        [DataMember]
        public bool Result
        {
            get;
            set;
        }
    }
}
