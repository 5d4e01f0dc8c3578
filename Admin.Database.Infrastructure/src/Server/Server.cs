/*
 * Defines the data-contract types that the admin database layer exchanges for server features:
 * install state and configuration, client auto-move rules, proxy and synchronization settings, WMI
 * users, client search, engines and mail options. Several types have Convert methods that copy
 * field by field to or from their counterpart contract types in the
 * Admin.Server.Infrastructure.Contracts namespaces, casting numbers to local enums where needed.
 * ProxySettings and WmiUser add value equality, hashing and cloning over their fields.
 * GetServerStateResult derives busy and error flags from a single progress value. The converters
 * keep no state, so they can be called in any order.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Exchange;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Install;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Server;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabInstallinfo;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;
using NetgroupType = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup.NetgroupType;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabServer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Xml.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server
{
    [DataContract]
    public class GetServerStateResult
    {
        [DataMember]
        public MmsProgress? State { get; set; }
        /// <summary>
        /// True only when State has a value and is not one of five terminal values. A null State
        /// counts as not busy. For example, MmsInstallFailed gives IsBusy false, and any progress
        /// value outside the five gives true.
        /// </summary>
        [XmlIgnore]
        [IgnoreDataMember]
        public bool IsBusy =>
                        this.State.HasValue &&
                        this.State != MmsProgress.MmsFinished &&
                        this.State != MmsProgress.MmsAsyncFinished &&
                        this.State != MmsProgress.MmsInstallFailed &&
                        this.State != MmsProgress.MmsFilesystemError &&
                        this.State != MmsProgress.MmsFinishedErrorsDetected_LastReleaseSetted;
        /// <summary>
        /// Covers three of the five terminal values. MmsFinished and MmsAsyncFinished are neither
        /// busy nor errors. A null State gives false, because lifted == against a constant is false
        /// for null.
        /// </summary>
        [XmlIgnore]
        [IgnoreDataMember]
        public bool HasError => this.State == MmsProgress.MmsInstallFailed ||
                                this.State == MmsProgress.MmsFilesystemError ||
                                this.State == MmsProgress.MmsFinishedErrorsDetected_LastReleaseSetted;
        [DataMember]
        public string? Error { get; set; }
        [DataMember]
        public string? ErrorDetails { get; set; }
        [DataMember]
        public string? Log { get; set; }
    }
    [DataContract]
    public class InstallConfigInfoItem
    {
        #region Properties
        [DataMember]
        public AdditionalFeatures AdditionalFeatures { get; set; }
        [DataMember]
        public InstallConfigItem? InstallConfig { get; set; }
        [DataMember]
        public InstallType? InstallInfoType { get; set; }
        [DataMember]
        public NetgroupType NetgroupType { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Dereferences value directly, so it must not be null. The inner InstallConfig may be
        /// null, and it then stays null through InstallConfigItem.Convert. serverName is passed
        /// down into that nested item.
        /// </summary>
        public static InstallConfigInfoItem Convert(InstallConfigInfo value, string serverName)
        {
            return new InstallConfigInfoItem
            {
                InstallConfig = InstallConfigItem.Convert(value.InstallConfig, serverName),
                InstallInfoType = value.InstallInfoType,
                NetgroupType = value.NetgroupType,
                AdditionalFeatures = value.AdditionalFeatures
            };
        }
        #endregion
    }
    [DataContract]
    public class InstallConfigItem
    {
        #region Properties
        [DataMember]
        public string? ServerName { get; set; }
        [DataMember]
        public InstallType InstallType { get; set; }
        [DataMember]
        public string? Language { get; set; }
        [DataMember]
        public int NetgroupId { get; set; }
        [DataMember]
        public int AdditionalFeatures { get; set; }
        [DataMember]
        public int? RemoteScanServerId { get; set; }
        [DataMember]
        public string? UserName { get; set; }
        [DataMember]
        public string? SelectedHostAddress { get; set; }
        #endregion

        #region Methods

        /// <summary>
        /// A null input gives null instead of an exception. ServerName comes from the argument, not
        /// from value. InstallType is converted by a numeric cast, so the two types must agree on
        /// underlying values.
        /// </summary>
        public static InstallConfigItem? Convert(Admin.Server.Infrastructure.Contracts.Install.InstallConfig? value, string serverName)
        {
            if (value == null)
                return null;

            return new InstallConfigItem
            {
                ServerName = serverName,
                NetgroupId = value.NetgroupId,
                InstallType = (InstallType)value.InstallType,
                RemoteScanServerId = value.RemoteScanServerId,
                AdditionalFeatures = value.AdditionalFeatures,
                Language = value.Language,
                UserName = value.UserName,
                SelectedHostAddress = value.SelectedHostAddress
            };
        }
        #endregion
    }
    [DataContract]
    public class MoveClientRule
    {
        #region Properties
        [DataMember]
        public int Priority { get; set; }
        [DataMember]
        public bool Enabled { get; set; }
        [DataMember]
        public string? GroupPattern { get; set; }
        [DataMember]
        public string? ClientPattern { get; set; }
        [DataMember]
        public int ClientType { get; set; }
        [DataMember]
        public int RuleType { get; set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Creates an empty rule for object initializers such as the one in Convert.
        /// </summary>
        public MoveClientRule()
        {
        }
        /// <summary>
        /// Copies all six properties. The patterns are strings, so sharing them is enough. rule
        /// must not be null.
        /// </summary>
        public MoveClientRule(MoveClientRule rule)
        {
            this.Priority = rule.Priority;
            this.Enabled = rule.Enabled;
            this.GroupPattern = rule.GroupPattern;
            this.ClientPattern = rule.ClientPattern;
            this.RuleType = rule.RuleType;
            this.ClientType = rule.ClientType;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Runs both patterns through ParseLikeToExplorer from the Helper namespace before storing
        /// them. Every other field is copied unchanged. value must not be null.
        /// </summary>
        public static MoveClientRule Convert(Admin.Server.Infrastructure.Contracts.Node.MoveClientRule value)
        {
            return new MoveClientRule
            {
                Enabled = value.Enabled,
                Priority = value.Priority,
                RuleType = value.RuleType,
                GroupPattern = value.GroupPattern.ParseLikeToExplorer(),
                ClientType = value.ClientType,
                ClientPattern = value.ClientPattern.ParseLikeToExplorer()
            };
        }
        #endregion
    }
    [DataContract]
    public class ProxySettings
    {
        #region Properties
        [DataMember]
        public string? Username { get; set; }
        [DataMember]
        public string? Password { get; set; }
        [DataMember]
        public string? Port { get; set; }
        [DataMember]
        public bool? Enabled { get; set; }
        [DataMember]
        public string? Server { get; set; }
        /// <summary>
        /// True when any of the five core fields is null. UseUserProxyServer and IsSecondaryMms are
        /// not checked. An instance from GetDefaults gives false because every field there is set.
        /// </summary>
        [IgnoreDataMember]
        public bool HasUndefs =>
            this.Username == null ||
            this.Password == null ||
            this.Port == null ||
            this.Enabled == null ||
            this.Server == null;

        /// <summary>
        /// The false initializers apply to objects built through a constructor. A deserializer that
        /// skips constructors, as DataContractSerializer does, leaves a missing member as null.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool? UseUserProxyServer { get; set; } = false;
        [DataMember(IsRequired = false)]
        public bool? IsSecondaryMms { get; set; } = false;
        #endregion

        #region Methods
        /// <summary>
        /// Returns empty strings for server and credentials, proxy disabled, port "80" and both
        /// flags false, so HasUndefs is false.
        /// </summary>
        public static ProxySettings GetDefaults()
        {
            return new ProxySettings
            {
                Server = string.Empty,
                Username = string.Empty,
                Enabled = false,
                Password = string.Empty,
                Port = "80",
                UseUserProxyServer = false,
                IsSecondaryMms = false,
            };
        }
        /// <summary>
        /// Copies all seven fields. They are strings and nullable bools, so a field copy gives an
        /// independent value.
        /// </summary>
        public ProxySettings DeepClone()
        {
            return new ProxySettings
            {
                Username = this.Username,
                Password = this.Password,
                Port = this.Port,
                Enabled = this.Enabled,
                Server = this.Server,
                UseUserProxyServer = UseUserProxyServer,
                IsSecondaryMms = IsSecondaryMms
            };
        }
        /// <summary>
        /// Rejects non-ProxySettings first, then takes the reference shortcut, then compares all
        /// seven fields. String == compares by value, and two null nullable bools count as equal.
        /// </summary>
        public override bool Equals(object? obj)
        {
            if (!(obj is ProxySettings right))
            {
                return false;
            }

            if (ReferenceEquals(this, right))
            {
                return true;
            }

            return
                Username == right.Username &&
                Password == right.Password &&
                Port == right.Port &&
                Enabled == right.Enabled &&
                Server == right.Server &&
                UseUserProxyServer == right.UseUserProxyServer &&
                IsSecondaryMms == right.IsSecondaryMms;
        }
        /// <summary>
        /// Hashes the same seven values that Equals compares, so changing the fields of either
        /// method means changing both.
        /// </summary>
        public override int GetHashCode() => this.CalcHash(
            this.Username,
            this.Password,
            this.Port,
            this.Enabled,
            this.Server,
            UseUserProxyServer,
            IsSecondaryMms);
        /// <summary>
        /// Maps all seven fields, including both flags, onto the general contracts type.
        /// </summary>
        public Admin.Server.Infrastructure.Contracts.ProxySettings Convert()
        {
            return new Admin.Server.Infrastructure.Contracts.ProxySettings
            {
                Server = this.Server,
                Password = this.Password,
                Username = this.Username,
                Enabled = this.Enabled,
                Port = this.Port,
                UseUserProxyServer = this.UseUserProxyServer,
                IsSecondaryMms = this.IsSecondaryMms,
            };
        }
        /// <summary>
        /// Returns GetDefaults for a null argument instead of null, so callers always get a usable
        /// object.
        /// </summary>
        public static ProxySettings Convert(Admin.Server.Infrastructure.Contracts.ProxySettings proxySettings)
        {
            if (proxySettings != null)
            {
                return new ProxySettings
                {
                    Server = proxySettings.Server,
                    Password = proxySettings.Password,
                    Username = proxySettings.Username,
                    Enabled = proxySettings.Enabled,
                    Port = proxySettings.Port,
                    UseUserProxyServer = proxySettings.UseUserProxyServer,
                    IsSecondaryMms = proxySettings.IsSecondaryMms,
                };
            }
            return ProxySettings.GetDefaults();
        }
        /// <summary>
        /// Copies only the five fields the Exchange contract is given here. The two flags keep
        /// their false initializers. There is no null check, so the argument must not be null.
        /// </summary>
        internal static ProxySettings Convert(Admin.Server.Infrastructure.Contracts.Exchange.ProxySettings proxySettings)
        {
            return new ProxySettings
            {
                Server = proxySettings.Server,
                Password = proxySettings.Password,
                Username = proxySettings.Username,
                Enabled = proxySettings.Enabled,
                Port = proxySettings.Port,
            };
        }
        /// <summary>
        /// Drops UseUserProxyServer and IsSecondaryMms, so a round trip through the Exchange
        /// contract resets them to false.
        /// </summary>
        public static Admin.Server.Infrastructure.Contracts.Exchange.ProxySettings Convert(ProxySettings proxySettings)
        {
            return new Admin.Server.Infrastructure.Contracts.Exchange.ProxySettings
            {
                Server = proxySettings.Server,
                Password = proxySettings.Password,
                Username = proxySettings.Username,
                Enabled = proxySettings.Enabled,
                Port = proxySettings.Port,
            };
        }
        #endregion

    }
    [DataContract]
    public class MoveClientSettings
    {
        #region Properties
        [DataMember]
        public ClientAutoMoveInterval Interval { get; set; }
        [DataMember]
        public DateTime DateTime { get; set; }
        [DataMember]
        public bool UseDefaultSettings { get; set; }
        [DataMember]
        public bool MoveOnlySelfActivated { get; set; }
        [DataMember]
        public List<MoveClientRule>? Rules { get; set; }
        #endregion

        #region Methods

        /// <summary>
        /// Casts Interval numerically to ClientAutoMoveInterval. Each rule is converted through
        /// MoveClientRule.Convert into a new list. value.Rules must not be null, because
        /// Enumerable.Select throws on a null source.
        /// </summary>
        public static MoveClientSettings Convert(GetAutoMoveClientSettingsResult value)
        {
            return new MoveClientSettings
            {
                DateTime = value.DateTime,
                Interval = (ClientAutoMoveInterval)value.Interval,
                MoveOnlySelfActivated = value.MoveOnlySelfActivated,
                UseDefaultSettings = value.UseDefaultSettings,
                Rules = value.Rules.Select(MoveClientRule.Convert).ToList(),
            };
        }
        #endregion
    }
    [DataContract]
    public class SetMoveClientSettingsParam
    {
        [DataMember]
        public MoveClientSettings? Settings { get; set; }
        [DataMember]
        public string? ServerName { get; set; }
    }
    [DataContract]
    public class SyncSettings
    {
        #region Constructor
        public SyncSettings()
        {
        }
        /// <summary>
        /// A null other leaves all fourteen properties null, the same as the parameterless
        /// constructor. Any new property has to be added here and to both Convert methods, or it is
        /// silently lost on copy.
        /// </summary>
        public SyncSettings(SyncSettings other)
        {
            if (other is not null)
            {
                this.CheckClientUpdateInterval = other.CheckClientUpdateInterval;
                this.NotifySeverOptionToClient = other.NotifySeverOptionToClient;
                this.SyncAllDataMainServerInterval = other.SyncAllDataMainServerInterval;
                this.NotifyNewLogsToMainServer = other.NotifyNewLogsToMainServer;
                this.ADSyncEnabled = other.ADSyncEnabled;
                this.ADSyncInterval = other.ADSyncInterval;
                this.ADLastSync = other.ADLastSync;
                this.ADSyncIntervalUnit = other.ADSyncIntervalUnit;
                this.ADSyncTimeOfDay = other.ADSyncTimeOfDay;
                this.IsLoadLimitationActive = other.IsLoadLimitationActive;
                this.LimitReadonly = other.LimitReadonly;
                this.UseTimePeriod = other.UseTimePeriod;
                this.SyncTimesCronFormat = other.SyncTimesCronFormat;
                this.MaxQFileUploadSizeMB = other.MaxQFileUploadSizeMB;
            }
        }
        #endregion

        #region Properties
        [DataMember]
        public int? CheckClientUpdateInterval { get; set; }
        [DataMember]
        public bool? NotifySeverOptionToClient { get; set; }
        [DataMember]
        public int? SyncAllDataMainServerInterval { get; set; }
        [DataMember]
        public bool? NotifyNewLogsToMainServer { get; set; }
        [DataMember]
        public bool? ADSyncEnabled { get; set; }
        [DataMember]
        public int? ADSyncInterval { get; set; }
        [DataMember]
        public ADSyncIntervalTimeUnit? ADSyncIntervalUnit { get; set; }
        [DataMember]
        public DateTime? ADSyncTimeOfDay { get; set; }
        [DataMember]
        public DateTime? ADLastSync { get; set; }
        [DataMember]
        public bool? IsLoadLimitationActive { get; set; }
        [DataMember]
        public int? LimitReadonly { get; set; }
        [DataMember]
        public bool? UseTimePeriod { get; set; }
        [DataMember]
        public string? SyncTimesCronFormat { get; set; }
        [DataMember]
        public int? MaxQFileUploadSizeMB { get; set; }
        #endregion

        #region Methods

        /// <summary>
        /// Casts ADSyncIntervalUnit to int?, so null stays null and an enum member becomes its
        /// underlying number. For example, a member with value 2 is sent as 2.
        /// </summary>
        public Admin.Server.Infrastructure.Contracts.Server.SyncSettings Convert() => new ()
        {
            ADLastSync = this.ADLastSync,
            ADSyncEnabled = this.ADSyncEnabled,
            ADSyncInterval = this.ADSyncInterval,
            ADSyncIntervalUnit = (int?)ADSyncIntervalUnit,
            ADSyncTimeOfDay = this.ADSyncTimeOfDay,
            CheckClientUpdateInterval = this.CheckClientUpdateInterval,
            IsLoadLimitationActive = this.IsLoadLimitationActive,
            LimitReadonly = this.LimitReadonly,
            NotifyNewLogsToMainServer = this.NotifyNewLogsToMainServer,
            NotifySeverOptionToClient = this.NotifySeverOptionToClient,
            SyncAllDataMainServerInterval = this.SyncAllDataMainServerInterval,
            UseTimePeriod = this.UseTimePeriod,
            SyncTimesCronFormat = this.SyncTimesCronFormat,
            MaxQFileUploadSizeMB = this.MaxQFileUploadSizeMB
        };
        /// <summary>
        /// Casts the incoming int? back to ADSyncIntervalTimeUnit. Any number is accepted, even one
        /// with no named member, and null stays null.
        /// </summary>
        public static SyncSettings Convert(Admin.Server.Infrastructure.Contracts.Server.SyncSettings value) => new()
        {
            ADLastSync = value.ADLastSync,
            ADSyncEnabled = value.ADSyncEnabled,
            ADSyncInterval = value.ADSyncInterval,
            ADSyncIntervalUnit = (ADSyncIntervalTimeUnit?)value.ADSyncIntervalUnit,
            ADSyncTimeOfDay = value.ADSyncTimeOfDay,
            CheckClientUpdateInterval = value.CheckClientUpdateInterval,
            IsLoadLimitationActive = value.IsLoadLimitationActive,
            LimitReadonly = value.LimitReadonly,
            NotifyNewLogsToMainServer = value.NotifyNewLogsToMainServer,
            NotifySeverOptionToClient = value.NotifySeverOptionToClient,
            SyncAllDataMainServerInterval = value.SyncAllDataMainServerInterval,
            UseTimePeriod = value.UseTimePeriod,
            SyncTimesCronFormat = value.SyncTimesCronFormat,
            MaxQFileUploadSizeMB = value.MaxQFileUploadSizeMB
        };
        #endregion
    }
    [DataContract]
    public class WmiUser : IDeepCloneable<WmiUser>
    {
        #region Properties
        [DataMember]
        public string? UserName { get; set; }
        [DataMember]
        public bool? Added { get; set; }
        [DataMember]
        public bool? IsUndef { get; set; }
        [DataMember]
        public bool? Deleted { get; set; }
        [DataMember]
        public string? Password { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Copies all five fields, all strings or nullable bools, so the clone shares no mutable
        /// state.
        /// </summary>
        public WmiUser DeepClone()
        {
            return new WmiUser
            {
                UserName = this.UserName,
                Password = this.Password,
                Added = this.Added,
                Deleted = this.Deleted,
                IsUndef = this.IsUndef
            };
        }
        /// <summary>
        /// Compares all five fields, including Password, after the type check and the reference
        /// shortcut. A null flag equals only another null.
        /// </summary>
        public override bool Equals(object? obj)
        {
            if (!(obj is WmiUser right)) { return false; }

            if (ReferenceEquals(this, right))
            {
                return true;
            }

            return
                this.UserName == right.UserName &&
                this.Password == right.Password &&
                this.Added == right.Added &&
                this.Deleted == right.Deleted &&
                this.IsUndef == right.IsUndef;
        }
        /// <summary>
        /// Maps null flags to false before hashing, so null and false hash alike while Equals still
        /// tells them apart. Equal objects therefore still get equal hashes.
        /// </summary>
        public override int GetHashCode() => this.CalcHash(
            this.UserName,
            this.Password,
            this.Added ?? false,
            this.Deleted ?? false,
            this.IsUndef ?? false
        );
        #endregion
    }

    /// <summary>
    /// Has no DataContract attribute but is used inside GetClientSearchStateResult.
    /// DataContractSerializer then serializes all of its public read-write properties.
    /// </summary>
    public class ClientSearchItem
    {
        #region Properties
        public string? IP { get; set; }
        public string? Name { get; set; }
        public int? NetgroupID { get; set; }
        public bool IsClientInstalled { get; set; }
        public bool IsAuthorized { get; set; }
        public string? FullPath { get; set; }
        public NetgroupType ClientType { get; set; }
        public string? GroupNetgroupTypes { get; set; }
        public string? ProgramVersion { get; set; }
        #endregion

    }
    [DataContract]
    public class GetEnginesResult
    {
        #region Properties
        [DataMember]
        public List<UpdateType>? EnginesA { get; set; }
        [DataMember]
        public List<UpdateType>? EnginesB { get; set; }
        [DataMember]
        public string? SysSecVersion { get; set; }
        #endregion

    }
    [DataContract]
    public class GetMailOptionsResult
    {
        #region Properties
        [DataMember]
        public List<MailGroupItem>? MailGroups { get; set; }
        [DataMember]
        public MailServerSettingsItem? MailServerSettings { get; set; }
        #endregion
    }
    [DataContract]
    public class GetClientSearchStateParam
    {
        #region Properties
        /// <summary>
        /// Identifies a client search by this Guid together with ServerName.
        /// </summary>
        [DataMember]
        public Guid Guid { get; set; }
        [DataMember]
        public string? ServerName { get; set; }
        #endregion
    }
    [DataContract]
    public class GetClientSearchStateResult
    {
        #region Properties
        [DataMember]
        public List<ClientSearchItem>? Machines { get; set; }
        /// <summary>
        /// Gives the search status next to the machines found so far. Machines may be null.
        /// </summary>
        [DataMember]
        public ClientSearchResult Result { get; set; }
        #endregion

    }
    [DataContract]
    public class GetServerAlertSettingsViewDataResult
    {
        [DataMember]
        public List<MailGroupItem>? MailGroups { get; set; }
        /// <summary>
        /// Combines mail groups, tenants and mail server settings, so one call can fill the server
        /// alert settings view.
        /// </summary>
        [DataMember]
        public List<Tenant.TenantItem>? Tenants { get; set; }
        [DataMember]
        public MailServerSettingsItem? MailServerSettings { get; set; }
    }
}
