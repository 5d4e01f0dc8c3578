/*
 * Defines the persisted state of the admin console: page sizes, grid and window layouts, dashboard
 * tile states and positions, statistics and report date ranges, last visited modules, and master
 * admin data. Nullable members can be left unset, unlike the plain int and bool members. DeepClone
 * returns a concrete AdminSettings copy. GetSubModule resolves a sub-module choice against a
 * caller-supplied collection with a fallback.
 */
using System;
using System.Collections.Generic;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Models;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Modules;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services
{
    /// <summary>
    /// The console's user settings, loaded at start and saved on exit.
    /// </summary>
    public interface IAdminSettings
    {
        event EventHandler SetMasterAdmin;
        event EventHandler SetActivateClient;
        void ActivateClient(object parameter);
        int? ClientsOverviewPageSize { get; set; }
        int? ClientMessagesPageSize { get; set; }
        int? ClientsHardwareInventoryPageSize { get; set; }
        int? ClientsSoftwareInventoryPageSize { get; set; }
        int? PatchOverviewPageSize { get; set; }
        int? PatchesViewPageSize { get; set; }
        int? ReportManagerPageSize { get; set; }
        string MobileInstallSubject { get; set; }
        string MobileInstallBody { get; set; }
        bool? NotificationBarHidden { get; set; }
        string NewMmsUpdateVersion { get; set; }
        bool DonNotShowMmsUpdateInfo { get; set; }
        Uri OnlineHelpUrl { get; set; }
        bool OnlineHelpUseTopic { get; set; }
        string PaneSettings { get; set; }
        bool? PreserveClientJobs { get; set; }
        bool? PreserveClientExclusions { get; set; }
        bool? MoveGroupWithoutConfirmation { get; set; }
        string MasterKey { get; set; }
        string MasterAccount { get; set; }
        string MasterPassword { get; set; }
        /// <summary>
        /// TreeState is an opaque byte array; nothing in this interface gives its layout.
        /// </summary>
        byte[] TreeState { get; set; }
        string ServerFromLauncher { get; set; }
        /// <summary>
        /// ServerData has only a getter, so callers change the list's contents rather than replace
        /// it, unlike MasterAdminServerData and StandardAdminLoginData, which have setters.
        /// </summary>
        List<LoginData> ServerData { get; }
        bool HideUNCNetworkWarningApplicationControl { get; set; }
        bool HideUNCNetworkWarningMonitor { get; set; }
        List<LoginData> MasterAdminServerData { get; set; }
        List<LoginData> StandardAdminLoginData { get; set; }
        string GetServerAlias(string serverName);
        WindowSettings MainWindowSettings { get; set; }
        Dictionary<string, GridViewSettings> GridSettings { get; set; }
        Dictionary<string, WindowSettings> DialogSizeSettings { get; set; }
        /// <summary>
        /// Param has only a getter, and Load is the only member here that takes an InitParam.
        /// </summary>
        InitParam Param { get; }
        string DevStage { get; }
        ClientStatisticsOptions ClientStatisticsOptions { get; set; }
        /// <summary>
        /// Each stored range is a pair of nullable DateTime values plus a nullable TimeRangeItem,
        /// so either end and the range type can be unset independently.
        /// </summary>
        DateTime? StatisticsDateFrom { get; set; }
        DateTime? StatisticsDateTo { get; set; }
        DateTime? StatisticInfectedDateFrom { get; set; }
        DateTime? StatisticInfectedDateTo { get; set; }
        DateTime? StatisticReportsDateFrom { get; set; }
        DateTime? StatisticReportDateTo { get; set; }
        bool? ErrorLineSeriesVisible { get; set; }
        bool? RequestsLineSeriesVisible { get; set; }
        bool? InfectionsLineSeriesVisible { get; set; }
        TimeRangeItem? StatisticsTimeRangeType { get; set; }
        TimeRangeItem? StatisticReportTimeRangeType { get; set; }
        TimeRangeItem? StatisticInfectedTimeRangeType { get; set; }
        int? StatisticsClientsViewMode { get; set; }
        int? StatisticsHitlistSenderViewMode { get; set; }
        int? StatisticsHitlistVirusViewMode { get; set; }
        int? StatisticsHitlistClientsViewMode { get; set; }
        /// <summary>
        /// The Pos and TileState values are plain ints; their meaning is left to the
        /// implementation.
        /// </summary>
        int? StatusPos { get; set; }
        int? ConnectionsPos { get; set; }
        int? Top10Pos { get; set; }
        int? ReportsPos { get; set; }
        int? ReportStatusTileState { get; set; }
        int? InfectedTileState { get; set; }
        int? ConnectionsTileState { get; set; }
        int? StatusTileState { get; set; }
        double? OverviewChartsHeight { get; set; }
        double? PatchChartsHeight { get; set; }
        int? PatchesOverviewVendorTileState { get; set; }
        int? PatchesOverviewProductTileState { get; set; }
        int? PatchesOverviewMachineNameTileState { get; set; }
        int? PatchesOverviewPriorityTileState { get; set; }
        int? PatchesVendorTileState { get; set; }
        int? PatchesProductTileState { get; set; }
        int? PatchesReleaseTileState { get; set; }
        int? PatchesPriorityTileState { get; set; }
        /// <summary>
        /// Tile positions are non-nullable ints, so they always hold a value, while the matching
        /// tile states above can be null.
        /// </summary>
        int PatchesOverviewVendorTilePosition { get; set; }
        int PatchesOverviewProductTilePosition { get; set; }
        int PatchesOverviewMachineNameTilePosition { get; set; }
        int PatchesOverviewPriorityTilePosition { get; set; }
        int PatchesVendorTilePosition { get; set; }
        int PatchesProductTilePosition { get; set; }
        int PatchesReleaseTilePosition { get; set; }
        int PatchesPriorityTilePosition { get; set; }
        double? ReleaseChartHorizontalZoomStart { get; set; }
        double? ReleaseChartHorizontalZoomEnd { get; set; }
        bool SearchCompPing { get; set; }
        DateTime? ReportsDateFrom { get; set; }
        DateTime? ReportsDateTo { get; set; }
        TimeRangeItem? ReportsTimeRangeType { get; set; }
        DateTime? LogsDateFrom { get; set; }
        DateTime? LogsDateTo { get; set; }
        TimeRangeItem? LogsTimeRangeType { get; set; }
        NotificationBarRequestType? NotificationBarRequestType { get; set; }
        /// <summary>
        /// NotificationBarTimeRange is a plain int next to the nullable request type, so it always
        /// has a value even when no request type is stored.
        /// </summary>
        int NotificationBarTimeRange { get; set; }
        int? ReportsPageSize { get; set; }
        bool ReportFilterHideDependent { get; set; }
        bool ReportFilterHideRead { get; set; }
        int? ServerLogsPageSize { get; set; }
        int? ClientsLogsPageSize { get; set; }
        bool ServerLogFilterHideRead { get; set; }
        bool ClientsLogFilterHideRead { get; set; }
        bool JobsShowVerbose { get; set; }
        string LastClientModule { get; set; }
        string LastServerModule { get; set; }
        string LastModule { get; set; }
        int TreeMode { get; set; }
        /// <summary>
        /// LastSubModule maps each ModuleType to an int; GetSubModule below is the typed way to
        /// read a sub-module choice for a module.
        /// </summary>
        Dictionary<ModuleType, int> LastSubModule { get; set; }
        /// <summary>
        /// ProductVersion has only a getter, while SetVersion takes version text as a string.
        /// </summary>
        Version ProductVersion { get; }
        LastServerLogin LastServerLogin { get; set; }
        bool IsMasterAdmin { get; set; }
        bool IsSuperUserMode { get; set; }
        string ClientTreeSelectedPath { get; set; }
        string ServerTreeSelectedPath { get; set; }
        string UiLanguage { get; set; }
        bool StartedFromLauncher { get; set; }
        int ActiveLicenseThreshold { get; set; }
        int? LastReportModuleCategory { get; set; }
        bool SetMaster(string username, string pass);
        void SetVersion(string version);
        void Reset();
        void Load(InitParam param);
        /// <summary>
        /// Returns the concrete AdminSettings type rather than IAdminSettings.
        /// </summary>
        AdminSettings DeepClone();
        void Save();
        /// <summary>
        /// Takes the module, the sub-modules available to it and a fallback value of the same type,
        /// so the result always comes back as a T even when no stored choice fits.
        /// </summary>
        T GetSubModule<T>(ModuleType module, ICollection<T> modules, T defaultSubModule);
    }
}
