/*
 * Wraps one ClientViewItem record for display and editing in the admin client list. Most
 * properties read and write the record's fields directly, and raise a change notice only when the
 * new value differs. The display name, the two engine state texts and the server alias are derived
 * strings cached in private fields. The setters of the fields they depend on clear the cache and
 * announce the derived property as well, so the next read rebuilds it. Other derived texts, such
 * as language, OS and group, go through converters on every read. The security state is wrapped
 * once, in the constructor.
 */
using System;
using System.Globalization;
using Dalnolio.AntiVirus.Business.Admin.Controls.Converters;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
using Tenant = Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabClient;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    public sealed class ClientItemViewModel : ViewModelBase
    {
        #region Member

        /// <summary>
        /// Built once in the constructor and never replaced. Assigning a new ClientViewItem later
        /// leaves this wrapper on the security state of the record passed at construction.
        /// </summary>
        private readonly SecurityStateViewModel _securityState;

        /// <summary>
        /// The pass-through properties read and write this object in place, so edits made through
        /// the view model change the record instance itself rather than a copy.
        /// </summary>
        private Database.Infrastructure.Client.ClientViewItem _clientViewItem;
        #endregion

        #region Properties

        public SecurityStateViewModel SecurityState
        {
            get { return _securityState; }
        }

        public ClientViewItem ClientViewItem
        {
            get { return _clientViewItem; }
            // Replacing the record raises a notice for ClientViewItem alone. The cached strings
            // _displayName, _signatureState, _programDataState and _alias are not cleared here, so
            // they keep what was computed from the earlier record until their own reset paths run.
            set
            {
                if (_clientViewItem != value)
                {
                    _clientViewItem = value;
                    NotifyPropertyChanged(() => ClientViewItem);
                }
            }
        }

        public bool AutoUpdateProgram
        {
            get { return _clientViewItem.AutoUpdateProgram; }
            set
            {
                // Comparing before writing means a binding that writes back the same value raises
                // no notice. The other writable pass-through properties below follow the same
                // pattern.
                if (_clientViewItem.AutoUpdateProgram != value)
                {
                    _clientViewItem.AutoUpdateProgram = value;
                    NotifyPropertyChanged(() => AutoUpdateProgram);
                }
            }
        }

        public string LastActiveUser
        {
            get { return _clientViewItem.LastActiveUser; }
        }

        public bool AutoUpdateVirusDB
        {
            get { return _clientViewItem.AutoUpdateVirusDB; }
            set
            {
                if (_clientViewItem.AutoUpdateVirusDB != value)
                {
                    _clientViewItem.AutoUpdateVirusDB = value;
                    NotifyPropertyChanged(() => AutoUpdateVirusDB);
                }
            }
        }

        public BatteryStatus BatteryStatus
        {
            get { return _clientViewItem.BatteryStatus; }
            set
            {
                if (_clientViewItem.BatteryStatus != value)
                {
                    _clientViewItem.BatteryStatus = value;
                    NotifyPropertyChanged(() => BatteryStatus);
                }
            }
        }

        public string Comment
        {
            get { return _clientViewItem.Comment; }
            set
            {
                // The comment is part of DisplayName, so the cached name is dropped and both
                // properties are announced. Without the reset, the list would keep showing the old
                // text.
                if (_clientViewItem.Comment != value)
                {
                    _clientViewItem.Comment = value;
                    _displayName = null;
                    NotifyPropertyChanged(() => Comment, () => DisplayName);
                }
            }
        }

        /// <summary>
        /// Built lazily by DisplayName and cleared by the Comment and MachineName setters; null
        /// means not yet built.
        /// </summary>
        private string _displayName;

        public string DisplayName
        {
            get
            {
                // Uses the client's own Alias when it is non-empty, otherwise MachineName, and
                // appends the comment in parentheses when it is non-empty. For example, Alias
                // "WS01" with Comment "lab" gives "WS01 (lab)", and an empty Alias with
                // MachineName "HOST7" and no comment gives "HOST7". The concatenation never yields
                // null, so once built the value stays cached.
                if (_displayName == null)
                {
                    // Major change compared to AV19: display alias name instead machine name
                        if (!string.IsNullOrEmpty(_clientViewItem.Alias))
                            _displayName = _clientViewItem.Alias + (!string.IsNullOrEmpty(_clientViewItem.Comment) ? " (" + _clientViewItem.Comment + ")" : string.Empty);
                        else
                            _displayName = _clientViewItem.MachineName + (!string.IsNullOrEmpty(_clientViewItem.Comment) ? " (" + _clientViewItem.Comment + ")" : string.Empty);
                }

                return _displayName;
            }
        }

        public string AutomationId
        {
            // Follows DisplayName, so it changes whenever the alias, comment or machine name does,
            // but no notice is raised for it.
            get { return "overview_" + DisplayName; }
        }

        public DateTime Engine1Date
        {
            get { return _clientViewItem.Engine1Date; }
            set
            {
                if (_clientViewItem.Engine1Date != value)
                {
                    _clientViewItem.Engine1Date = value;
                    // Engine 1 values feed SignatureState, so its cache is cleared and that
                    // property is announced together with this one.
                    _signatureState = null;
                    NotifyPropertyChanged(() => Engine1Date, () => SignatureState);
                }
            }
        }

        public UpdateState Engine1Status
        {
            get { return _clientViewItem.Engine1Status; }
            set
            {
                if (_clientViewItem.Engine1Status != value)
                {
                    _clientViewItem.Engine1Status = value;
                    _signatureState = null;
                    NotifyPropertyChanged(() => Engine1Status, () => SignatureState);
                }
            }
        }

        public DateTime Engine2Date
        {
            get { return _clientViewItem.Engine2Date; }
            set
            {
                if (_clientViewItem.Engine2Date != value)
                {
                    _clientViewItem.Engine2Date = value;
                    // Engine 2 values feed ProgramDataState, so that cache is cleared and
                    // announced the same way.
                    _programDataState = null;
                    NotifyPropertyChanged(() => Engine2Date, () => ProgramDataState);
                }
            }
        }

        public UpdateState Engine2Status
        {
            get { return _clientViewItem.Engine2Status; }
            set
            {
                if (_clientViewItem.Engine2Status != value)
                {
                    _clientViewItem.Engine2Status = value;
                    _programDataState = null;
                    NotifyPropertyChanged(() => Engine2Status, () => ProgramDataState);
                }
            }
        }

        /// <summary>
        /// Null means not yet computed. An empty string, as stored for light agents, counts as a
        /// cached result and stops recomputation.
        /// </summary>
        private string _signatureState;

        public string SignatureState
        {
            // Light agents get an empty string without calling the converter. Otherwise the
            // converter receives the whole record and "1" to select the first engine, and the ??
            // assignment stores the result on first read. Only the two Engine1 setters clear this
            // cache; the Type setter does not.
            get { return _signatureState ?? (_signatureState = (Type.IsLightAgent() ? "" : EngineStateConverter.Convert(ClientViewItem, "1"))); }
        }

        private string _programDataState;

        public string ProgramDataState
        {
            // Same as SignatureState, but for engine "2" and with no light-agent exception, so
            // every client type goes through the converter.
            get { return _programDataState ?? (_programDataState = EngineStateConverter.Convert(ClientViewItem, "2")); }
        }

        public string Engine1Version
        {
            get { return _clientViewItem.Engine1Version; }
            set
            {
                if (_clientViewItem.Engine1Version != value)
                {
                    _clientViewItem.Engine1Version = value;
                    NotifyPropertyChanged(() => Engine1Version);
                }
            }
        }

        public string Engine2Version
        {
            get { return _clientViewItem.Engine2Version; }
            set
            {
                if (_clientViewItem.Engine2Version != value)
                {
                    _clientViewItem.Engine2Version = value;
                    NotifyPropertyChanged(() => Engine2Version);
                }
            }
        }

        public string IPv4
        {
            get { return _clientViewItem.IPv4; }
            set
            {
                if (_clientViewItem.IPv4 != value)
                {
                    _clientViewItem.IPv4 = value;
                    NotifyPropertyChanged(() => IPv4);
                }
            }
        }

        public string IPv6
        {
            get { return _clientViewItem.IPv6; }
            set
            {
                if (_clientViewItem.IPv6 != value)
                {
                    _clientViewItem.IPv6 = value;
                    NotifyPropertyChanged(() => IPv6);
                }
            }
        }

        public string Domain
        {
            get { return _clientViewItem.Domain; }
            set
            {
                if (_clientViewItem.Domain != value)
                {
                    _clientViewItem.Domain = value;
                    NotifyPropertyChanged(() => Domain);
                }
            }
        }

        public string LanguageString
        {
            // Converted on every read and never announced, unlike the cached strings above.
            get { return CultureAbbrevToStringConverter.Convert(_clientViewItem.Language); }
        }

        /// <summary>
        /// Get the localized operation system name
        /// </summary>
        public string OSString
        {
            // The architecture is always passed as Unknown, so only the OS type decides the
            // platform text.
            get { return NetgroupItemToOSInfoConverter.GetPlatform(_clientViewItem.OSType, OsArchitecture.Unknown); }
        }

        /// <summary>
        /// Get the os feature version if it is not null otherwise the service pack information
        /// </summary>
        public string OsSpFeatureVersion
        {
            get
            {
                // There are three outcomes. A feature version of "22H2" with
                // FoundMatchingFeatureVersion true returns "22H2". The same version with the flag
                // false returns "22H2" followed by the localized build-number label in
                // parentheses. A blank or whitespace feature version falls back to SPackInfo,
                // whatever the flag.
                if (string.IsNullOrWhiteSpace(_clientViewItem.OsFeatureVersion) || !_clientViewItem.FoundMatchingFeatureVersion)
                {
                    return !string.IsNullOrWhiteSpace(_clientViewItem.OsFeatureVersion) && !_clientViewItem.FoundMatchingFeatureVersion
                                ? _clientViewItem.OsFeatureVersion + " (" + ResHelper<Res>.Get("Common.Buildnumber") + ")" : _clientViewItem.SPackInfo;
                }

                return _clientViewItem.OsFeatureVersion;
            }
        }

        public string Dns
        {
            get { return _clientViewItem.Dns; }
            set
            {
                if (_clientViewItem.Dns != value)
                {
                    _clientViewItem.Dns = value;
                    NotifyPropertyChanged(() => Dns);
                }
            }
        }

        public string NetworkInterfaceName
        {
            get { return _clientViewItem.NetworkInterfaceName; }
            set
            {
                if (_clientViewItem.NetworkInterfaceName != value)
                {
                    _clientViewItem.NetworkInterfaceName = value;
                    NotifyPropertyChanged(() => NetworkInterfaceName);
                }
            }
        }

        public string MacAddress
        {
            get { return _clientViewItem.MacAddress; }
            set
            {
                if (_clientViewItem.MacAddress != value)
                {
                    _clientViewItem.MacAddress = value;
                    NotifyPropertyChanged(() => MacAddress);
                }
            }
        }

        public string SubnetMask
        {
            get { return _clientViewItem.SubnetMask; }
            set
            {
                if (_clientViewItem.SubnetMask != value)
                {
                    _clientViewItem.SubnetMask = value;
                    NotifyPropertyChanged(() => SubnetMask);
                }
            }
        }

        public string Gateway
        {
            get { return _clientViewItem.Gateway; }
            set
            {
                if (_clientViewItem.Gateway != value)
                {
                    _clientViewItem.Gateway = value;
                    NotifyPropertyChanged(() => Gateway);
                }
            }
        }

        public string Group
        {
            // Parsed from the stored group value on each read. There is no setter and no notice.
            get { return GroupNameConverter.ParseGroupName(_clientViewItem.Group); }
        }

        public string DhcpServer
        {
            get { return _clientViewItem.DhcpServer; }
            set
            {
                if (_clientViewItem.DhcpServer != value)
                {
                    _clientViewItem.DhcpServer = value;
                    NotifyPropertyChanged(() => DhcpServer);
                }
            }
        }

        public string PrimaryWins
        {
            get { return _clientViewItem.PrimaryWins; }
            set
            {
                if (_clientViewItem.PrimaryWins != value)
                {
                    _clientViewItem.PrimaryWins = value;
                    NotifyPropertyChanged(() => PrimaryWins);
                }
            }
        }

        public string SecondaryWins
        {
            get { return _clientViewItem.SecondaryWins; }
            set
            {
                if (_clientViewItem.SecondaryWins != value)
                {
                    _clientViewItem.SecondaryWins = value;
                    NotifyPropertyChanged(() => SecondaryWins);
                }
            }
        }

        public IDParam NetgroupIDParam
        {
            get { return _clientViewItem.NetgroupIDParam; }
        }

        public Tenant.TenantItem Tenant
        {
            get { return _clientViewItem.Tenant; }
        }

        public NameParam NameParam
        {
            get { return _clientViewItem.NameParam; }
        }

        public DateTime? LastAccess
        {
            get { return _clientViewItem.LastAccess; }
            set
            {
                if (_clientViewItem.LastAccess != value)
                {
                    _clientViewItem.LastAccess = value;
                    NotifyPropertyChanged(() => LastAccess);
                }
            }
        }

        public string MachineName
        {
            get { return _clientViewItem.MachineName; }
            set
            {
                if (_clientViewItem.MachineName != value)
                {
                    _clientViewItem.MachineName = value;
                    _displayName = null;
                    NotifyPropertyChanged(() => MachineName, () => DisplayName);
                }
            }
        }

        public string ServerName
        {
            // Read through NetgroupIDParam, which must be set for this property and for Alias
            // below.
            get { return _clientViewItem.NetgroupIDParam.ServerName; }
        }

        private string _alias;

        /// <summary>
        /// This is the server's alias from the admin settings, not the client Alias used by
        /// DisplayName.
        /// </summary>
        public string Alias
        {
            get
            {
                // The settings service is resolved through the composition container on first
                // read. The result is then kept for the life of this object, keyed on whatever
                // ServerName was at that moment. If GetServerAlias returns null, the lookup runs
                // again on the next read.
                if (_alias == null)
                {
                    var adminSettings = CompositionResolver.Instance.Resolve<IAdminSettings>();
                    _alias = adminSettings.GetServerAlias(ServerName);
                }

                return _alias;
            }
        }

        public string ProgramVersion
        {
            get { return _clientViewItem.ProgramVersion; }
            set
            {
                if (_clientViewItem.ProgramVersion != value)
                {
                    _clientViewItem.ProgramVersion = value;
                    NotifyPropertyChanged(() => ProgramVersion);
                }
            }
        }

        public RebootModeType? RebootMode
        {
            get { return _clientViewItem.RebootMode; }
            set
            {
                if (_clientViewItem.RebootMode != value)
                {
                    _clientViewItem.RebootMode = value;
                    NotifyPropertyChanged(() => RebootMode);
                }
            }
        }

        public string SubnetMms
        {
            get { return _clientViewItem.SubnetMms; }
            set
            {
                if (_clientViewItem.SubnetMms != value)
                {
                    _clientViewItem.SubnetMms = value;
                    NotifyPropertyChanged(() => SubnetMms);
                }
            }
        }

        public string ScanServer
        {
            get { return _clientViewItem.ScanServer; }
            set
            {
                if (_clientViewItem.ScanServer != value)
                {
                    _clientViewItem.ScanServer = value;
                    NotifyPropertyChanged(() => ScanServer);
                }
            }
        }

        public DateTime? LastHeartbeat
        {
            get { return _clientViewItem.LastHeartbeat; }
            set
            {
                if (_clientViewItem.LastHeartbeat != value)
                {
                    _clientViewItem.LastHeartbeat = value;
                    NotifyPropertyChanged(() => LastHeartbeat);
                }
            }
        }

        public string DisplayType
        {
            get
            {
                try
                {
                    // Looks up the resource key "Common." plus the enum member name, for example
                    // "Common.Server" for NetgroupType.Server.
                    return ResHelper<Res>.Get("Common." + Enum.GetName(typeof(NetgroupType), Type));
                }
                catch
                {
                    // Any exception from the lookup falls back to the raw enum text, so the column
                    // always shows something.
                    return Type.ToString();
                }
            }
        }

        public NetgroupType Type
        {
            get { return _clientViewItem.NetgroupType; }
            set
            {
                if (_clientViewItem.NetgroupType != value)
                {
                    _clientViewItem.NetgroupType = value;
                    // DisplayType is derived from Type, so both are announced.
                    NotifyPropertyChanged(() => Type, () => DisplayType);
                }
            }
        }

        public ulong? NumberScannedFiles
        {
            get { return _clientViewItem.NumberScannedFiles; }
        }

        public ulong? NumberVirusFound
        {
            get { return _clientViewItem.NumberVirusFound; }
        }

        public DateTime? StatisticFrom
        {
            get { return _clientViewItem.StatisticFrom; }
        }

        public DateTime? StatisticTo
        {
            get { return _clientViewItem.StatisticTo; }
        }

        public bool IsStatisticVisible
        {
            get
            {
                // Statistics are shown for light agents, servers and terminal servers; every other
                // type returns false.
                return Type == NetgroupType.LightAgent || Type == NetgroupType.Server || Type == NetgroupType.TerminalServer;
            }
        }

        public bool IsRebootRequired
        {
            get { return _clientViewItem.IsRebootRequired; }
        }

        public string SysSecVersion
        {
            // Reformatted from the stored compact text on each read; ToReadableDateTime describes
            // the accepted shape.
            get { return ToReadableDateTime(_clientViewItem.SysSecVersion); }
        }

        #endregion

        #region Construction

        public ClientItemViewModel(ClientViewItem item)
        {
            _clientViewItem = item;
            // A missing record, or a record without a security state, still gets a
            // SecurityStateViewModel over a new SecurityState, so SecurityState is never null. The
            // other properties read _clientViewItem without null checks and need a non-null item.
            if(item?.SecurityState != null)
                _securityState = new SecurityStateViewModel(item.SecurityState);
            else
                _securityState = new SecurityStateViewModel(new SecurityState());
        }

        #endregion

        #region Methods

        public bool IsMachineNameEqualDisplayName
        {
            // True when neither an alias nor a comment is set, and also when the alias equals the
            // machine name and there is no comment. DisplayName is never null, so the call cannot
            // throw here.
            get { return DisplayName.Equals(MachineName); }
        }

        private string ToReadableDateTime(string sysSecDatetimeString)
        {
            // Only strings of exactly 13 characters get past this check: 8 date digits, an
            // underscore and 4 time digits. Null, whitespace or any other length yields an empty
            // string.
            if (string.IsNullOrWhiteSpace(sysSecDatetimeString) || sysSecDatetimeString.Length != 13)
            {
                return string.Empty;
            }

            // Splitting at the underscore and joining the first two parts gives the 12 digits that
            // the "yyyyMMddHHmm" pattern expects. For example, an 8-digit date part followed by a
            // 4-digit time part concatenates to 12 characters.
            var parts = sysSecDatetimeString.Split('_');
            // The result of TryParseExact is not checked. On failure, result stays
            // default(DateTime), and that value is formatted and returned instead of an empty
            // string.
            DateTime.TryParseExact(parts[0] + parts[1], "yyyyMMddHHmm", CultureInfo.InvariantCulture,
                                   DateTimeStyles.None, out var result);
            // Formatted with the current UI culture, so the same stored text reads differently
            // under different language settings.
            return result.ToString(CultureInfo.CurrentCulture);
        }

        #endregion
    }
}
