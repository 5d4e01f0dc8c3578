/*
 * Holds the administration console's user settings in one shared instance and persists them as XML
 * through SharpSerializer. Load cleans the configured path, picks a writable folder, migrates or
 * creates the versioned file, deserializes it and copies every public read/write property onto
 * this instance, then resolves the UI language and build configuration. Save deep-clones the
 * settings, converts master credentials and server logins with Helper.Convert once SetMaster has
 * unlocked them, and writes the clone, swallowing any error. The static _fileName is shared by all
 * instances and is set by both the static constructor and PrepareSettingsPath.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Modules;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using Microsoft.Win32;
using Polenter.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Models
{
    /// <summary>
    /// MEF creates one shared instance per container, so every importer of IAdminSettings sees the
    /// same values and events.
    /// </summary>
    [Export(typeof(IAdminSettings))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class AdminSettings : IAdminSettings, IDeepCloneable<AdminSettings>
    {
        /// <summary>
        /// Raised by the IsMasterAdmin setter on every assignment, including those made by
        /// CopyProperties during loading and Reset; the sender is the boxed new value and the event
        /// args are null.
        /// </summary>
        public event EventHandler SetMasterAdmin;
        /// <summary>
        /// Raised only by ActivateClient, which passes its parameter as the sender.
        /// </summary>
        public event EventHandler SetActivateClient;

        public void ActivateClient(object parameter)
        {
            // Copying the delegate to a local keeps the null check and the call on the same
            // invocation list even if a handler unsubscribes in between.
            var handler = SetActivateClient;

            if (handler != null)
                handler(parameter, null);
        }

        /// <summary>
        /// Derives the default file name from the executing assembly's major and minor version,
        /// zero-padded to two digits: version 5.2 gives AdminSettings_05_02.xml, so each minor
        /// release reads its own file.
        /// </summary>
        static AdminSettings()
        {
            var version = Assembly.GetExecutingAssembly().GetName().Version;
            _fileName = string.Format("AdminSettings_{0:D2}_{1:D2}.xml", version.Major, version.Minor);
        }

        public int? ClientsOverviewPageSize { get; set; }

        public int? ClientMessagesPageSize { get; set; }

        public int? ClientsHardwareInventoryPageSize { get; set; }

        public int? ClientsSoftwareInventoryPageSize { get; set; }

        public int? PatchOverviewPageSize { get; set; }

        public int? PatchesViewPageSize { get; set; }

        public int? ReportManagerPageSize { get; set; }

        public string MobileInstallSubject { get; set; }

        public string MobileInstallBody { get; set; }

        public bool? NotificationBarHidden { get; set; }

        public string NewMmsUpdateVersion { get; set; }

        public bool DonNotShowMmsUpdateInfo { get; set; }

        public Uri OnlineHelpUrl { get; set; }

        public bool OnlineHelpUseTopic { get; set; }

        public string PaneSettings { get; set; }

        public bool? PreserveClientJobs { get; set; }

        public bool? PreserveClientExclusions { get; set; }

        public bool? MoveGroupWithoutConfirmation { get; set; }

        /// <summary>
        /// While _isEncoded is true, MasterKey, MasterAccount and MasterPassword hold the values as
        /// read from the file; SetMaster replaces them with their Helper.Convert results once the
        /// credentials match.
        /// </summary>
        public string MasterKey { get; set; }

        public string MasterAccount { get; set; }

        public string MasterPassword { get; set; }

        public byte[] TreeState { get; set; }

        public string ServerFromLauncher { get; set; }

        /// <summary>
        /// Not persisted itself: it returns MasterAdminServerData or StandardAdminLoginData
        /// depending on IsMasterAdmin and creates the selected list on first access, so it never
        /// returns null. Because it is get-only, CopyProperties skips it.
        /// </summary>
        [XmlIgnore]
        [IgnoreDataMember]
        public List<LoginData> ServerData
        {
            get
            {
                if (IsMasterAdmin && MasterAdminServerData == null)
                {
                    MasterAdminServerData = new List<LoginData>();
                }
                else if (!IsMasterAdmin && StandardAdminLoginData == null)
                {
                    StandardAdminLoginData = new List<LoginData>();
                }

                return IsMasterAdmin ? MasterAdminServerData : StandardAdminLoginData;
            }
        }

        public bool HideUNCNetworkWarningApplicationControl { get; set; }
        public bool HideUNCNetworkWarningMonitor { get; set; }

        public List<LoginData> MasterAdminServerData { get; set; }

        public List<LoginData> StandardAdminLoginData { get; set; }

        /// <summary>
        /// Matches the server name case-insensitively against the current mode's list. Returns the
        /// first matching entry's alias, or an empty string when nothing matches or the alias is
        /// null or empty.
        /// </summary>
        public string GetServerAlias(string serverName)
        {
            var entry = ServerData.Find(s => string.Compare(s.Server, serverName, StringComparison.OrdinalIgnoreCase) == 0);
            return string.IsNullOrEmpty(entry?.Alias) ? string.Empty : entry.Alias;
        }

        public WindowSettings MainWindowSettings { get; set; }

        public Dictionary<string, GridViewSettings> GridSettings { get; set; }

        public Dictionary<string, WindowSettings> DialogSizeSettings { get; set; }

        /// <summary>
        /// Set by Load. Save combines Param.SettingsPath with _fileName, so a Save before Load
        /// fails inside its try block and writes nothing. The private setter keeps it out of
        /// CopyProperties, so Reset and loading leave it unchanged.
        /// </summary>
        [XmlIgnore]
        [IgnoreDataMember]
        public InitParam Param { get; private set; }

        [XmlIgnore]
        [IgnoreDataMember]
        public string DevStage { get; private set; }

        public ClientStatisticsOptions ClientStatisticsOptions { get; set; } 
        public DateTime? StatisticsDateFrom { get; set; }

        public DateTime? StatisticsDateTo { get; set; }

        public DateTime? StatisticInfectedDateFrom { get; set; }

        public DateTime? StatisticInfectedDateTo { get; set; }

        public DateTime? StatisticReportsDateFrom { get; set; }

        public DateTime? StatisticReportDateTo { get; set; }

        [DefaultValue(true)]
        public bool? ErrorLineSeriesVisible { get; set; }

        [DefaultValue(true)]
        public bool? RequestsLineSeriesVisible { get; set; }

        [DefaultValue(true)]
        public bool? InfectionsLineSeriesVisible { get; set; }

        public TimeRangeItem? StatisticsTimeRangeType { get; set; }

        public TimeRangeItem? StatisticReportTimeRangeType { get; set; }

        public TimeRangeItem? StatisticInfectedTimeRangeType { get; set; }

        public int? StatisticsClientsViewMode { get; set; }

        public int? StatisticsHitlistSenderViewMode { get; set; }

        public int? StatisticsHitlistVirusViewMode { get; set; }

        public int? StatisticsHitlistClientsViewMode { get; set; }

        [DefaultValue(0)]
        public int? StatusPos { get; set; }

        [DefaultValue(1)]
        public int? ConnectionsPos { get; set; }

        [DefaultValue(2)]
        public int? Top10Pos { get; set; }

        [DefaultValue(3)]
        public int? ReportsPos { get; set; }

        public int? ReportStatusTileState { get; set; }

        public int? InfectedTileState { get; set; }

        public int? ConnectionsTileState { get; set; }

        public int? StatusTileState { get; set; }

        public double? OverviewChartsHeight { get; set; }

        public double? PatchChartsHeight { get; set; }

        public int? PatchesOverviewVendorTileState { get; set; }

        public int? PatchesOverviewProductTileState { get; set; }

        public int? PatchesOverviewMachineNameTileState { get; set; }

        public int? PatchesOverviewPriorityTileState { get; set; }

        public int? PatchesVendorTileState { get; set; }

        public int? PatchesProductTileState { get; set; }

        public int? PatchesReleaseTileState { get; set; }

        public int? PatchesPriorityTileState { get; set; }

        public int PatchesOverviewVendorTilePosition { get; set; }

        public int PatchesOverviewProductTilePosition { get; set; }

        public int PatchesOverviewMachineNameTilePosition { get; set; }

        public int PatchesOverviewPriorityTilePosition { get; set; }

        public int PatchesVendorTilePosition { get; set; }

        public int PatchesProductTilePosition { get; set; }

        public int PatchesReleaseTilePosition { get; set; }

        public int PatchesPriorityTilePosition { get; set; }

        public double? ReleaseChartHorizontalZoomStart { get; set; }

        public double? ReleaseChartHorizontalZoomEnd { get; set; }

        public bool SearchCompPing { get; set; }

        public DateTime? ReportsDateFrom { get; set; }

        public DateTime? ReportsDateTo { get; set; }

        public TimeRangeItem? ReportsTimeRangeType { get; set; }

        public DateTime? LogsDateFrom { get; set; }

        public DateTime? LogsDateTo { get; set; }

        public TimeRangeItem? LogsTimeRangeType { get; set; }

        /// <summary>
        /// Excluded from the file, but its setter is public, so CopyProperties still overwrites it
        /// with the value from the deserialized or fresh object.
        /// </summary>
        [XmlIgnore]
        [IgnoreDataMember]
        public NotificationBarRequestType? NotificationBarRequestType { get; set; }

        /// <summary>
        /// The backing field starts at 28, and Reset keeps that default because the fresh instance
        /// it copies from carries it too.
        /// </summary>
        public int NotificationBarTimeRange
        {
            get { return _notificationBarTimeRange; }
            set { _notificationBarTimeRange = value; }
        }

        public int? ReportsPageSize { get; set; }

        public bool ReportFilterHideDependent { get; set; }

        public bool ReportFilterHideRead { get; set; }

        public int? ServerLogsPageSize { get; set; }
        public int? ClientsLogsPageSize { get; set; }

        public bool ServerLogFilterHideRead { get; set; }

        public bool ClientsLogFilterHideRead { get; set; }

        public bool JobsShowVerbose { get; set; }

        public string LastClientModule { get; set; }

        public string LastServerModule { get; set; }

        /// <summary>
        /// Routes to the server or client value by TreeMode: 1 means server and any other value
        /// means client, so changing TreeMode switches which stored module is read and written.
        /// </summary>
        [XmlIgnore]
        [IgnoreDataMember]
        public string LastModule
        {
            get
            {
                return this.TreeMode == 1
                    ? LastServerModule
                    : LastClientModule;
            }
            set
            {
                if (this.TreeMode == 1)
                    LastServerModule = value;
                else
                    LastClientModule = value;
            }
        }

        public int TreeMode { get; set; }

        /// <summary>
        /// Maps a module to the integer value of its last chosen sub-module enum; GetSubModule
        /// converts it back and validates it.
        /// </summary>
        public Dictionary<ModuleType, int> LastSubModule { get; set; }

        [XmlIgnore]
        [IgnoreDataMember]
        public Version ProductVersion { get; private set; }
        public LastServerLogin LastServerLogin { get; set; }
        /// <summary>
        /// Starts true because values loaded from the file are in their stored form; SetMaster
        /// clears it after converting them, and Save converts only while it is false.
        /// </summary>
        bool _isEncoded = true;
        /// <summary>
        /// Also decides which login list ServerData returns. The setter raises SetMasterAdmin even
        /// when the value does not change.
        /// </summary>
        public bool IsMasterAdmin
        {
            get { return _isMasterAdmin; }
            set
            {
                _isMasterAdmin = value;


                if (SetMasterAdmin != null)
                    SetMasterAdmin(_isMasterAdmin, null);
            }
        }

        public bool IsSuperUserMode { get; set; }

        public string ClientTreeSelectedPath { get; set; }

        public string ServerTreeSelectedPath { get; set; }

        public string UiLanguage { get; set; }

        public bool StartedFromLauncher { get; set; }

        int _notificationBarTimeRange = 28;

        public int ActiveLicenseThreshold
        {
            get { return _activeLicenseThreshold; }
            set { _activeLicenseThreshold = value; }
        }

        /// <summary>
        /// Defaults to 30 and, like the notification range, survives Reset through the fresh
        /// instance.
        /// </summary>
        int _activeLicenseThreshold = 30;

        private bool _isMasterAdmin;
        public int? LastReportModuleCategory { get; set; }

        /// <summary>
        /// Only LastServerLogin and LastSubModule are created here; the other collections stay null
        /// until loading fills them, which is why DeepClone checks each for null.
        /// </summary>
        public AdminSettings()
        {
            LastServerLogin = new LastServerLogin();
            LastSubModule = new Dictionary<ModuleType, int>();
        }

        /// <summary>
        /// With no stored account or password, any credentials are accepted and stored as given.
        /// Otherwise the stored values are run through Helper.Convert with false and the key
        /// username+pass, and the results must equal the entered pair; for user "admin" and
        /// password "pw" the key is "adminpw". The first success replaces the stored values,
        /// MasterKey and each ServerData entry with the converted ones. Later calls compare plain
        /// values, because _isEncoded is then false.
        /// </summary>
        public bool SetMaster(string username, string pass)
        {
            if (!string.IsNullOrEmpty(MasterAccount) && !string.IsNullOrEmpty(MasterPassword))
            {
                var password = username + pass;

                var user = _isEncoded ? Helper.Convert(MasterAccount, false, password) : MasterAccount;
                var pswd = _isEncoded ? Helper.Convert(MasterPassword, false, password) : MasterPassword;

                if (user == username && pswd == pass)
                {
                    if (_isEncoded)
                    {
                        _isEncoded = false;
                        MasterAccount = user;
                        MasterPassword = pswd;
                        MasterKey = Helper.Convert(MasterKey, false, password);

                        // ServerData is read under the current IsMasterAdmin, so only that mode's
                        // list is converted; entries that do not save their password get an empty
                        // one.
                        foreach (var v in ServerData)
                        {
                            v.Password = v.SavePassword ? Helper.Convert(v.Password, false, password) : string.Empty;
                            v.Username = Helper.Convert(v.Username, false, password);
                        }
                    }
                    return true;
                }
            }
            else
            {
                // Stored as entered and marked unconverted, so the next Save converts them with
                // the key MasterAccount+MasterPassword.
                MasterAccount = username;
                MasterPassword = pass;
                _isEncoded = false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Recursively removes both possible settings folders, the per-user one under
        /// ApplicationData and the portable Settings folder beside the executable. Each deletion
        /// swallows its own errors, so a failure on one folder does not stop the other.
        /// </summary>
        public static void Delete()
        {
            DeleteInstalltionSettings();
            DeletePortableSettings();
        }

        private static void DeleteInstalltionSettings()
        {
            try
            {
                var settingsFolder = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "G Data"), "Admin");
                if (Directory.Exists(settingsFolder))
                    Directory.Delete(settingsFolder, true);
            }
            catch (Exception)
            {
                // ignore
            }
        }

        private static void DeletePortableSettings()
        {
            try
            {
                var settingsFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Settings");
                if (Directory.Exists(settingsFolder))
                    Directory.Delete(settingsFolder, true);
            }
            catch (Exception)
            {
                // ignore
            }
        }

        /// <summary>
        /// An empty or unparseable string keeps the previous ProductVersion.
        /// </summary>
        public void SetVersion(string version)
        {
            if (string.IsNullOrEmpty(version))
                return;

            Version productVersion;
            if (Version.TryParse(version, out productVersion))
                ProductVersion = productVersion;
        }

        /// <summary>
        /// Restores constructor defaults by copying every public read/write property from a fresh
        /// instance. StartedFromLauncher is captured first and restored afterwards so the launcher
        /// state survives. Param, DevStage and ProductVersion have private setters and are not
        /// touched, and nothing is written to disk.
        /// </summary>
        public void Reset()
        {
            var startedFromLauncher = StartedFromLauncher;

            CopyProperties(new AdminSettings(), this);

            StartedFromLauncher = startedFromLauncher;
        }

        /// <summary>
        /// Escapes the invalid path characters into one regex character class and strips every
        /// occurrence rather than rejecting the path.
        /// </summary>
        private string RemoveIllegalCharacters(string path)
        {
            var regexSearch = new string(Path.GetInvalidPathChars());
            var regex = new System.Text.RegularExpressions.Regex("[" + System.Text.RegularExpressions.Regex.Escape(regexSearch) + "]");
            return regex.Replace(path, "");
        }

        /// <summary>
        /// A path with an extension counts as a file: C:\Cfg\my.xml sets _fileName to my.xml and
        /// returns C:\Cfg. Only the extension is checked, so a folder name with a dot also counts
        /// as a file. Any other non-empty path is a folder: _fileName goes back to the versioned
        /// default and the absolute path is returned. An empty path returns an empty string, which
        /// EnsurePathExists skips.
        /// </summary>
        private string PrepareSettingsPath(string path)
        {
            if (!string.IsNullOrEmpty(path))
            {
                path = RemoveIllegalCharacters(path);
                if (Path.HasExtension(path)) // it is a filename
                {
                    _fileName = Path.GetFileName(path);
                    return Path.GetDirectoryName(path);
                }
                var version = Assembly.GetExecutingAssembly().GetName().Version;
                _fileName = string.Format("AdminSettings_{0:D2}_{1:D2}.xml", version.Major, version.Minor);
                return Path.GetFullPath(path);
            }
            return "";
        }

        /// <summary>
        /// Order matters: the path is cleaned first, then the file is read into this instance, and
        /// Param is assigned before SetUiLanguage because that method may call Save, which needs
        /// Param.SettingsPath. Param keeps the cleaned path, not the folder EnsurePathExists
        /// finally picked.
        /// </summary>
        public void Load(InitParam param)
        {
            param.SettingsPath = PrepareSettingsPath(param.SettingsPath);
            ResetSettings(param.SettingsPath);

            Param = param;
            SetUiLanguage();

            // DevStage comes from the first AssemblyConfigurationAttribute found on this assembly.
            var configAttributes = GetType().Assembly.GetCustomAttributes(typeof(AssemblyConfigurationAttribute), true) as AssemblyConfigurationAttribute[];
            DevStage = (configAttributes != null ? configAttributes[0].Configuration : null);
        }

        /// <summary>
        /// Starts from CloneValueTypes, then replaces each non-null reference member with the
        /// result of its Clone or DeepClone call. LastSubModule gets a new dictionary holding the
        /// same pairs. Members that are null stay as CloneValueTypes left them.
        /// </summary>
        public AdminSettings DeepClone()
        {
            var clone = this.CloneValueTypes();

            if (MasterAdminServerData != null)
                clone.MasterAdminServerData = MasterAdminServerData.Clone();

            if (StandardAdminLoginData != null)
                clone.StandardAdminLoginData = StandardAdminLoginData.Clone();

            if (MainWindowSettings != null)
                clone.MainWindowSettings = MainWindowSettings.DeepClone();

            if (DialogSizeSettings != null)
                clone.DialogSizeSettings = DialogSizeSettings.Clone();

            if (GridSettings != null)
                clone.GridSettings = GridSettings.Clone();

            if (this.LastServerLogin != null)
                clone.LastServerLogin = this.LastServerLogin.DeepClone();

            if (LastSubModule != null)
                clone.LastSubModule = new Dictionary<ModuleType, int>(LastSubModule);

            if (ClientStatisticsOptions != null)
                clone.ClientStatisticsOptions = ClientStatisticsOptions.DeepClone();

            return clone;
        }

        public void Save()
        {
            // The conversions and clearing below are applied to this clone; the master fields are
            // reassigned on the clone only, so the in-memory MasterAccount, MasterPassword and
            // MasterKey stay unconverted.
            var deepCloneSettings = DeepClone();

            if (IsMasterAdmin)
            {
                // While _isEncoded is still true, the clone keeps the values as loaded and writes
                // them back unchanged. The key MasterAccount+MasterPassword matches the
                // username+pass key that SetMaster builds for the same credentials.
                if (!_isEncoded && !string.IsNullOrEmpty(MasterAccount) && !string.IsNullOrEmpty(MasterPassword))
                {
                    var password = MasterAccount + MasterPassword;

                    deepCloneSettings.MasterAccount = Helper.Convert(MasterAccount, true, password);
                    deepCloneSettings.MasterPassword = Helper.Convert(MasterPassword, true, password);
                    deepCloneSettings.MasterKey = Helper.Convert(MasterKey, true, password);

                    foreach (var v in deepCloneSettings.ServerData)
                    {
                        v.Password = v.SavePassword ? Helper.Convert(v.Password, true, password) : string.Empty;
                        v.Username = Helper.Convert(v.Username, true, password);

                    }
                }
            }
            else
            {
                // Non-master sessions write no login entries: the clone's ServerData list is
                // emptied before serializing.
                deepCloneSettings.ServerData.Clear();
            }

            try
            {
                // EnsurePathExists may fall back to a folder other than Param.SettingsPath. Every
                // error, including a null Param or serializer before Load, is swallowed without
                // any report.
                _serializer.Serialize(deepCloneSettings, Path.Combine(EnsurePathExists(Param.SettingsPath), _fileName));
            }
            catch (Exception)
            {
                // ignore
            }
        }

        /// <summary>
        /// T must be an enum type, since Enum.IsDefined and Enum.ToObject are called with it. The
        /// stored integer is returned as T only if it is defined in T and contained in modules. A
        /// module with no entry, or a stored 3 that is defined but absent from modules, gives
        /// defaultSubModule.
        /// </summary>
        public T GetSubModule<T>(ModuleType module, ICollection<T> modules, T defaultSubModule)
        {
            if (LastSubModule != null && LastSubModule.ContainsKey(module) && Enum.IsDefined(typeof(T), LastSubModule[module]))
            {
                T savedSubModule;
                if (modules.Contains(savedSubModule = (T)Enum.ToObject(typeof(T), LastSubModule[module])))
                    return savedSubModule;
            }
            return defaultSubModule;
        }

        /// <summary>
        /// Uses reflection to copy each public instance property that is readable and has a public
        /// setter, so get-only ServerData and the private-setter Param, DevStage and ProductVersion
        /// are skipped. Values are assigned by reference rather than cloned, and setters run, so
        /// IsMasterAdmin raises SetMasterAdmin here.
        /// </summary>
        private void CopyProperties(object source, object target)
        {
            foreach (var p in source.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public).Where(p => p.CanRead && p.CanWrite && p.GetSetMethod() != null && p.GetSetMethod().IsPublic))
            {
                p.SetValue(target, p.GetValue(source, null), null);
            }
        }

        /// <summary>
        /// Built once by ResetSettings and reused by Save.
        /// </summary>
        SharpSerializer _serializer;
        /// <summary>
        /// Static, so a custom file name set by PrepareSettingsPath applies to every instance.
        /// </summary>
        static string _fileName;

        /// <summary>
        /// A language left in the registry takes precedence and is saved at once;
        /// GetLanguageFromRegistry deletes it while reading, so it is applied only once. UiLanguage
        /// is then parsed, falling back to the current thread culture and finally to de_DE. It is
        /// written back with a hyphen, so de_DE becomes de-DE. The file saved above holds the
        /// registry value as read, before this normalisation.
        /// </summary>
        void SetUiLanguage()
        {
            var regLanguage = GetLanguageFromRegistry(true);
            if (!string.IsNullOrWhiteSpace(regLanguage))
            {
                UiLanguage = regLanguage;
                Save();
            }

            LanguageCode? newLang;
            if (!TryParseLanguage(UiLanguage, out newLang) && !TryParseLanguage(System.Threading.Thread.CurrentThread.CurrentCulture.Name, out newLang))
                newLang = LanguageCode.de_DE;

            UiLanguage = newLang.ToString().Replace('_', '-');
        }

        /// <summary>
        /// Opens the key under HKEY_CURRENT_USER as writable so the IsoLang value can be deleted
        /// after reading; a missing key or value, or any error, yields an empty string.
        /// </summary>
        string GetLanguageFromRegistry(bool deleteAfterRead)
        {
            var lang = string.Empty;
            try
            {
                var rk = Registry.CurrentUser.OpenSubKey("Software\\G DATA\\Admin", true);
                if (rk == null)
                    return lang;
                using (rk)
                {
                    var value = rk.GetValue("IsoLang");
                    if (value != null)
                    {
                        lang = Convert.ToString(value);
                        if (deleteAfterRead)
                            rk.DeleteValue("IsoLang");
                    }
                }
            }
            catch (Exception)
            {
                // Ignore           
            }
            return lang;
        }

        /// <summary>
        /// Checks whether an app has write permissions to the folder location
        /// </summary>
        /// <param name="path">folder which to check</param>
        /// <returns><c>true</c> if the app has write persmissions</returns>
        private static bool HasWritePermissions(string path)
        {
            // Creates and deletes a file named temp in the folder; an exception in either step
            // counts as missing permission.
            try
            {
                File.Create(path + @"\temp").Close();
                File.Delete(path + @"\temp");
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Tries, in order, the given path, the Settings folder beside the executable and the
        /// per-user folder under ApplicationData, skipping null or empty entries. An existing
        /// folder is returned only if the write test passes. A missing folder is created and
        /// returned without a write test. Any failure moves on to the next option, and if all fail
        /// the method returns "." for the current working directory.
        /// </summary>
        private static string EnsurePathExists(string path)
        {
            var pathOptions = new[]
            {
                path,
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Settings"),
                Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "G Data"), "Admin")
            };

            try
            {
                foreach (var option in pathOptions.Where(i => !string.IsNullOrEmpty(i)))
                {
                    var fullPath = Path.GetFullPath(option);
                    try
                    {
                        if (Directory.Exists(fullPath))
                        {
                            if (HasWritePermissions(fullPath))
                                return fullPath;

                            continue; // we are lacking write permissions -> try next option
                        }

                        Directory.CreateDirectory(fullPath);
                    }
                    catch
                    {
                        continue;
                    }

                    return fullPath;
                }
            }
            catch (Exception)
            {
                // ignore
            }

            return "."; // at least we tried our best -> try to save in current folder
        }

        /// <summary>
        /// Hyphens become underscores and the enum is matched case-insensitively. If the full code
        /// is not a member and is longer than two characters, the first two characters are tried,
        /// so xx-YY falls back to xx. Null or empty input, or no match, gives false and a null
        /// code.
        /// </summary>
        private bool TryParseLanguage(string inputLanguage, out LanguageCode? code)
        {
            if (!string.IsNullOrEmpty(inputLanguage))
            {
                var languageCode = inputLanguage.Replace('-', '_');

                LanguageCode languageEnumCode;
                if (Enum.TryParse(languageCode, true, out languageEnumCode) ||
                    (languageCode.Length > 2 && Enum.TryParse(languageCode.Substring(0, 2), true, out languageEnumCode)))
                {
                    code = languageEnumCode;
                    return true;
                }
            }
            code = null;
            return false;
        }

        /// <summary>
        /// Reads the settings file into this instance; every error is swallowed, leaving the
        /// current values in place.
        /// </summary>
        private void ResetSettings(string path)
        {
            try
            {
                if (_serializer == null)
                {
                    // Type names are written without assembly version, culture or public key
                    // token, so stored types still resolve after the assembly version changes.
                    // XmlIgnore-marked properties and the Capacity of the listed list types are
                    // left out.
                    var settings = new SharpSerializerXmlSettings { IncludeAssemblyVersionInTypeName = false, IncludeCultureInTypeName = false, IncludePublicKeyTokenInTypeName = false };
                    settings.AdvancedSettings.AttributesToIgnore.Add(typeof(XmlIgnoreAttribute));
                    settings.AdvancedSettings.PropertiesToIgnore.Add(typeof(List<LastServerLogin.Item>), "Capacity");
                    settings.AdvancedSettings.PropertiesToIgnore.Add(typeof(List<LoginData>), "Capacity");
                    settings.AdvancedSettings.PropertiesToIgnore.Add(typeof(List<GridViewSettings.Column>), "Capacity");
                    settings.AdvancedSettings.PropertiesToIgnore.Add(typeof(List<GridViewSettings.Sort>), "Capacity");
                    settings.AdvancedSettings.PropertiesToIgnore.Add(typeof(List<GridViewSettings.ColumnGroup>), "Capacity");
                    settings.AdvancedSettings.PropertiesToIgnore.Add(typeof(List<FilterSetting>), "Capacity");
                    settings.AdvancedSettings.PropertiesToIgnore.Add(typeof(List<FilterDescriptorProxy>), "Capacity");
                    _serializer = new SharpSerializer(settings);
                }

                var regex = new System.Text.RegularExpressions.Regex(@"AdminSettings_[0-9]+_[0-9]+.xml");
                path = EnsurePathExists(path);
                var fileName = Path.Combine(path, _fileName);
                // When the versioned file does not exist yet, the existing versioned file whose
                // path sorts highest is copied to the new name: with AdminSettings_05_01.xml and
                // AdminSettings_04_09.xml present and 05_02 wanted, 05_01 is copied. A custom file
                // name that does not fit the pattern skips this step.
                if (!File.Exists(fileName) && regex.Match(_fileName).Length > 0)
                {
                    var file = Directory.GetFiles(path).Where(p => regex.IsMatch(p)).ToArray();
                    if (file.Length > 0)
                        File.Copy(file.OrderByDescending(item => item, StringComparer.OrdinalIgnoreCase).First(), fileName);
                }

                // With no file at all, the current defaults are written first, so reading always
                // goes through the same deserialize-and-copy path.
                if (!File.Exists(fileName))
                {
                    _serializer.Serialize(this, fileName);
                }

                var deserialized = _serializer.Deserialize(fileName);

                // Deserialized values replace this instance's public read/write properties in
                // place, so references already handed out to this shared object stay valid.
                CopyProperties(deserialized, this);
            }
            catch (Exception)
            {
                // ignore
            }
        }
    }
}
