using System;
using System.Collections.Generic;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Models;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Modules;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;

namespace Dalnolio.AntiVirus.Business.Tests.Infrastructure
{
    /// <summary>
    /// Settings whose values the tests set; AdminServiceProvider reads only ProductVersion.
    /// </summary>
    internal sealed class FakeAdminSettings : IAdminSettings
    {
        public event EventHandler SetMasterAdmin;
        public event EventHandler SetActivateClient;
        public void ActivateClient(object parameter) => throw new NotSupportedException();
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
        public string MasterKey { get; set; }
        public string MasterAccount { get; set; }
        public string MasterPassword { get; set; }
        public byte[] TreeState { get; set; }
        public string ServerFromLauncher { get; set; }
        public List<LoginData> ServerData { get; set; }
        public bool HideUNCNetworkWarningApplicationControl { get; set; }
        public bool HideUNCNetworkWarningMonitor { get; set; }
        public List<LoginData> MasterAdminServerData { get; set; }
        public List<LoginData> StandardAdminLoginData { get; set; }
        public string GetServerAlias(string serverName) => throw new NotSupportedException();
        public WindowSettings MainWindowSettings { get; set; }
        public Dictionary<string, GridViewSettings> GridSettings { get; set; }
        public Dictionary<string, WindowSettings> DialogSizeSettings { get; set; }
        public InitParam Param { get; set; }
        public string DevStage { get; set; }
        public ClientStatisticsOptions ClientStatisticsOptions { get; set; }
        public DateTime? StatisticsDateFrom { get; set; }
        public DateTime? StatisticsDateTo { get; set; }
        public DateTime? StatisticInfectedDateFrom { get; set; }
        public DateTime? StatisticInfectedDateTo { get; set; }
        public DateTime? StatisticReportsDateFrom { get; set; }
        public DateTime? StatisticReportDateTo { get; set; }
        public bool? ErrorLineSeriesVisible { get; set; }
        public bool? RequestsLineSeriesVisible { get; set; }
        public bool? InfectionsLineSeriesVisible { get; set; }
        public TimeRangeItem? StatisticsTimeRangeType { get; set; }
        public TimeRangeItem? StatisticReportTimeRangeType { get; set; }
        public TimeRangeItem? StatisticInfectedTimeRangeType { get; set; }
        public int? StatisticsClientsViewMode { get; set; }
        public int? StatisticsHitlistSenderViewMode { get; set; }
        public int? StatisticsHitlistVirusViewMode { get; set; }
        public int? StatisticsHitlistClientsViewMode { get; set; }
        public int? StatusPos { get; set; }
        public int? ConnectionsPos { get; set; }
        public int? Top10Pos { get; set; }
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
        public NotificationBarRequestType? NotificationBarRequestType { get; set; }
        public int NotificationBarTimeRange { get; set; }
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
        public string LastModule { get; set; }
        public int TreeMode { get; set; }
        public Dictionary<ModuleType, int> LastSubModule { get; set; }
        public Version ProductVersion { get; set; }
        public LastServerLogin LastServerLogin { get; set; }
        public bool IsMasterAdmin { get; set; }
        public bool IsSuperUserMode { get; set; }
        public string ClientTreeSelectedPath { get; set; }
        public string ServerTreeSelectedPath { get; set; }
        public string UiLanguage { get; set; }
        public bool StartedFromLauncher { get; set; }
        public int ActiveLicenseThreshold { get; set; }
        public int? LastReportModuleCategory { get; set; }
        public bool SetMaster(string username, string pass) => throw new NotSupportedException();
        public void SetVersion(string version) => throw new NotSupportedException();
        public void Reset() => throw new NotSupportedException();
        public void Load(InitParam param) => throw new NotSupportedException();
        public AdminSettings DeepClone() => throw new NotSupportedException();
        public void Save() => throw new NotSupportedException();
        public T GetSubModule<T>(ModuleType module, ICollection<T> modules, T defaultSubModule) => throw new NotSupportedException();
    }
}
