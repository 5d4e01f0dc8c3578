/*
 * Builds the client status dashboard: it fetches per-client status from the admin service and
 * turns it into one ContentData group per protection feature, each listing the clients where that
 * feature is off. Refresh stores the filtered machine list and the current expanded state of each
 * group, then runs RefreshTask, which clears StatusItems on the UI thread and rebuilds every group
 * from a single status call. Each group carries a callback; when its button fires, an Activate
 * method sends settings for the selected clients and, once the call completes, removes them from
 * the group. Refresh, InstallClients and UpdateSignatures share the IsBusy flag, so a call made
 * while another is pending is ignored. The _items and _machineNames left by the last refresh feed
 * all later actions.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.TriggerActions;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ServerSettings;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Status.Resources;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Input;
using ControlsRes = Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res;
using ModuleType = Dalnolio.AntiVirus.Business.Admin.Infrastructure.Modules.ModuleType;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Status.ViewModels
{
    /// <summary>
    /// MEF exports this view model under IStatusViewModel, and NonShared gives each import its own
    /// instance, so expansion state and the cached status list are per instance.
    /// </summary>
    [Export(typeof(IStatusViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public sealed class StatusViewModel : ViewModel, IStatusViewModel
    {
        #region Fields (9) 

        /// <summary>
        /// Remembers, per group type, whether the user had the group expanded, so a rebuild in
        /// RefreshTask can restore it. The constructor fixes the key set; Refresh only updates keys
        /// that already exist and never adds new ones.
        /// </summary>
        private readonly Dictionary<ContentDataType, bool> _isExpandedItems = new Dictionary<ContentDataType, bool>();
        private readonly IAdminServiceProvider _adminService;
        private readonly IMessenger _messenger;
        private readonly IAdminServiceSettings _serviceSettings;
        private readonly IAdminSettings _settings;
        private readonly IUISyncContext _uiSync;
        private readonly IUIVisualizerService _uiVisualizer;
        /// <summary>
        /// Status list from the last successful GetClientStatusItems call. The Activate methods and
        /// UpdateSignatureTask use it to map selected names back to netgroup IDs, so they act on
        /// the data from the most recent refresh.
        /// </summary>
        private IEnumerable<ClientStatusItem> _items = Array.Empty<ClientStatusItem>();
        /// <summary>
        /// Machines from the last Refresh call that passed the node-type filter. RefreshTask
        /// queries status for these, and GetNodeNames resolves selected IDs to node names against
        /// them.
        /// </summary>
        private List<ClientTreeItem> _machineNames = new List<ClientTreeItem>();

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// MEF supplies all six services through this constructor.
        /// </summary>
        [ImportingConstructor]
        public StatusViewModel(IAdminServiceProvider adminService, IUIVisualizerService uiVisualizer,
            IAdminServiceSettings serviceSettings, IUISyncContext uiSync, IMessenger messenger, IAdminSettings settings)
        {
            _adminService = adminService;
            _uiVisualizer = uiVisualizer;
            _serviceSettings = serviceSettings;
            _uiSync = uiSync;
            _messenger = messenger;
            _settings = settings;

            // Seeds every tracked group as collapsed. Dictionary.Add throws on a repeated key, so
            // each type may appear only once here. A type with no entry is never remembered by
            // Refresh and always reads as collapsed through IsExpanded.
            _isExpandedItems.Add(ContentDataType.Client, false);
            _isExpandedItems.Add(ContentDataType.Signatures, false);
            _isExpandedItems.Add(ContentDataType.Guard, false);
            _isExpandedItems.Add(ContentDataType.EMailScan, false);
            _isExpandedItems.Add(ContentDataType.OutbreakShield, false);
            _isExpandedItems.Add(ContentDataType.AuditWeb, false);
            _isExpandedItems.Add(ContentDataType.BankGuard, false);
            _isExpandedItems.Add(ContentDataType.ExploitProtection, false);
            _isExpandedItems.Add(ContentDataType.Firewall, false);
            _isExpandedItems.Add(ContentDataType.AntiRansomware, false);
            _isExpandedItems.Add(ContentDataType.DeepRay, false);
            _isExpandedItems.Add(ContentDataType.BehaviorMonitoringBB, false);
            _isExpandedItems.Add(ContentDataType.BehaviorMonitoringBeast, false);
            _isExpandedItems.Add(ContentDataType.Amsi, false);
            _isExpandedItems.Add(ContentDataType.OutlookPlugin, false);
            _isExpandedItems.Add(ContentDataType.WebExtension, false);
            // The command only forwards its parameter to OnClientSelectionChanged, which does its
            // own type checks.
            ClientSelectionChangedCommand = new DelegateCommand(OnClientSelectionChanged);
        }

        #endregion Constructors 

        #region Properties (3) 

        /// <summary>
        /// Bound by the view to the client selector's selection-change event.
        /// </summary>
        public ICommand ClientSelectionChangedCommand
        {
            get;
        }

        /// <summary>
        /// Guard shared by Refresh, InstallClients and UpdateSignatures. Each sets it before
        /// starting its service sequence and clears it in the completion callback, so a second
        /// request while one is running returns without doing anything.
        /// </summary>
        public bool IsBusy
        {
            get => GetValue<bool>();
            set => SetValue(value);
        }

        /// <summary>
        /// One entry per feature group, rebuilt from scratch on every refresh. The order of the Add
        /// calls in RefreshTask sets the order of entries.
        /// </summary>
        public ObservableCollectionEx<ContentData> StatusItems { get; } = new ObservableCollectionEx<ContentData>();

        #endregion Properties 

        #region Methods (23) 

        // Public Methods (3) 

        public void OnClientSelectionChanged(object obj)
        {
            // Ignores anything that is not selector event args whose command argument is a group,
            // so a mismatched binding is a no-op rather than an exception.
            if (!(obj is MapSelectorEventArgs e) || !(e.CommandArgument is ContentData data))
            {
                return;
            }

            // Replaces the group's whole selection with the selector's current items. Cast throws
            // if any selected item is not a ContentDataItem.
            data.SelectedClients.ReplaceRange(e.SelectedItems.Cast<ContentDataItem>());
            // The group's button state depends on the selection, so the command must re-query
            // CanExecute after every change.
            data.ButtonCommand.RaiseCanExecuteChanged();
        }

        public void Refresh(List<ClientTreeItem> machineNames = null)
        {
            // A refresh already in flight wins, and this call is dropped, including any new
            // machine list passed with it.
            if (IsBusy)
            {
                return;
            }

            // A null argument re-runs the refresh against the machines kept from the previous
            // call. Only Windows, Linux, Mac and Android nodes are kept; other tree item types
            // never reach the status query.
            if (machineNames != null)
            {
                _machineNames = machineNames.Where(item => item.Type.IsWindowsLinuxMacAndroidNode()).ToList();
            }

            IsBusy = true;

            // Captures the user's current expanded state before RefreshTask clears StatusItems.
            // Without this step, every group would reopen in whatever state the dictionary last
            // held. Groups whose type has no dictionary key are skipped.
            foreach (var item in StatusItems.Where(item => _isExpandedItems.ContainsKey(item.ContentDataType)))
            {
                _isExpandedItems[item.ContentDataType] = item.Expanded;
            }

            // The service runs the task sequence from RefreshTask, and the callback clears IsBusy
            // so the next refresh or action can start.
            _adminService.InvokeAsync(RefreshTask(), () => IsBusy = false);
        }

        // Private Methods (20) 

        private void ActivateAntiRansomware(ContentData data)
        {
            // Node names are built from the cached machine list and passed as CurrentNode
            // alongside the settings. The netgroup IDs come straight from the selection rather
            // than through a name lookup in _items.
            var nodeNames = GetNodeNames(_machineNames, data.SelectedNetgroupIDs);
            if (data.SelectedNetgroupIDs.Any())
            {
                // Sends a monitor settings payload in which only EnableAntiRansomware is set. Once
                // the call completes, the selected clients leave the group, because they are no
                // longer expected to be disabled.
                _adminService.InvokeAsync(
                    s => s.BeginApplyMonitorSettings, s => s.EndApplyMonitorSettings,
                        new ApplySettingsByIDParam<MonitorSettingsWithAuditing>
                        {
                            NetgroupIDs = data.SelectedNetgroupIDs,
                            PayLoad = new MonitorSettingsWithAuditing
                            {
                                MonitorSettings = new MonitorSettings { EnableAntiRansomware = true },
                                CurrentNode = nodeNames
                            }
                        }, () => data.Remove(data.SelectedClients));
            }
        }

        private void ActivateOutlookPlugin(ContentData data)
        {
            // Uses the dedicated Outlook plugin call with the selected IDs directly. Nothing is
            // sent when the selection is empty.
            if (data.SelectedNetgroupIDs.Any())
            {
                _adminService.InvokeAsync(s => s.BeginEnableOutlookPlugin, s => s.EndEnableOutlookPlugin, data.SelectedNetgroupIDs,
                                          () => data.Remove(data.SelectedClients));
            }
        }

        private void ActivateWebProtection(ContentData data)
        {
            // Maps the selected names to netgroup IDs through the cached status list. Every status
            // item whose name matches is included, so two items with the same name both contribute
            // an ID. A name that is missing from _items is silently dropped.
            var listCl = new IDsParam(_items
                .Where(item => data.SelectedNames.Contains(item.NameParam))
                .Select(
                    item => item.NetgroupIDParam));

            if (listCl.Any())
            {
                // Enables only AuditHttp in the client extended web settings. Unlike the BankGuard
                // and WebExtension paths, no CurrentNode is attached.
                _adminService.InvokeAsync(
                    s => s.BeginApplyWebSettings, s => s.EndApplyWebSettings, new NetgroupIDSettingsContainer<WebSettingsWithAuditing>
                    {
                        NetgroupIDs = listCl,
                        Param = new WebSettingsWithAuditing { WebSettings = new WebSettings { ClientExtendedSettings = new ClientExtendedParam { AuditHttp = true } } }
                    }, () => data.Remove(data.SelectedClients));
            }
        }

        private void ActivateBankGuard(ContentData data)
        {
            // Same name-to-ID mapping as ActivateWebProtection. In addition, node names from the
            // selection's IDs are attached as CurrentNode.
            var nodeNames = GetNodeNames(_machineNames, data.SelectedNetgroupIDs);
            var listCl = new IDsParam(_items
                .Where(item => data.SelectedNames.Contains(item.NameParam))
                .Select(
                    item => item.NetgroupIDParam));

            if (listCl.Any())
            {
                // The web settings payload carries only EnableBankGuard. The group removes the
                // selected clients once the call completes.
                _adminService.InvokeAsync(
                    s => s.BeginApplyWebSettings, s => s.EndApplyWebSettings, new NetgroupIDSettingsContainer<WebSettingsWithAuditing>
                    {
                        NetgroupIDs = listCl,
                        Param = new WebSettingsWithAuditing { WebSettings = new WebSettings { EnableBankGuard = true }, CurrentNode = nodeNames }
                    }, () => data.Remove(data.SelectedClients));
            }
        }

        private void ActivateWebExtension(ContentData data)
        {
            // Uses the same pattern as ActivateBankGuard: node names come from the selected IDs,
            // while the target IDs come from the name lookup in _items.
            var nodeNames = GetNodeNames(_machineNames, data.SelectedNetgroupIDs);
            var listCl = new IDsParam(_items
                .Where(item => data.SelectedNames.Contains(item.NameParam))
                .Select(
                    item => item.NetgroupIDParam));

            if (listCl.Any())
            {
                // Only WebExtensionEnabled is set in the web settings sent for the mapped IDs.
                _adminService.InvokeAsync(s => s.BeginApplyWebSettings, s => s.EndApplyWebSettings, new NetgroupIDSettingsContainer<WebSettingsWithAuditing>
                {
                    NetgroupIDs = listCl,
                    Param = new WebSettingsWithAuditing { WebSettings = new WebSettings { WebExtensionEnabled = true }, CurrentNode = nodeNames }
                }, () => data.Remove(data.SelectedClients));
            }
        }

        private void ActivateKeyboardGuard(ContentData data)
        {
            // Resolves target IDs through _items by name and sends a monitor payload that turns on
            // KeyboardGuardEnabled with CurrentNode attached.
            var nodeNames = GetNodeNames(_machineNames, data.SelectedNetgroupIDs);
            var listCl = new IDsParam(_items
                .Where(item => data.SelectedNames.Contains(item.NameParam))
                .Select(
                    item => item.NetgroupIDParam));

            if (listCl.Any())
            {
                _adminService.InvokeAsync(
                    s => s.BeginApplyMonitorSettings, s => s.EndApplyMonitorSettings,
                        new ApplySettingsByIDParam<MonitorSettingsWithAuditing>
                        {
                            NetgroupIDs = listCl,
                            PayLoad = new MonitorSettingsWithAuditing { MonitorSettings = new MonitorSettings { KeyboardGuardEnabled = true }, CurrentNode = nodeNames }
                        }, () => data.Remove(data.SelectedClients));
            }
        }

        private void ActivateExploitProtection(ContentData data)
        {
            // Targets the selected IDs directly. The node names are computed before the emptiness
            // check, but they are only used when something is selected.
            var nodeNames = GetNodeNames(_machineNames, data.SelectedNetgroupIDs);
            if (data.SelectedNetgroupIDs.Any())
            {
                // The monitor payload sets EnableExploitProtection together with CurrentNode.
                _adminService.InvokeAsync(
                    s => s.BeginApplyMonitorSettings, s => s.EndApplyMonitorSettings,
                        new ApplySettingsByIDParam<MonitorSettingsWithAuditing>
                        {
                            NetgroupIDs = data.SelectedNetgroupIDs,
                            PayLoad = new MonitorSettingsWithAuditing { MonitorSettings = new MonitorSettings { EnableExploitProtection = true }, CurrentNode = nodeNames }
                        }, () => data.Remove(data.SelectedClients));
            }
        }

        private void ActivateFirewall(ContentData data)
        {
            // Firewall activation has its own service call that takes only the IDs, mapped from
            // the selected names through _items.
            var listCl = new IDsParam(_items
                .Where(item => data.SelectedNames.Contains(item.NameParam))
                .Select(
                    item => item.NetgroupIDParam));

            if (listCl.Any())
            {
                _adminService.InvokeAsync(s => s.BeginActivateFirewall, s => s.EndActivateFirewall, listCl, () => data.Remove(data.SelectedClients));
            }
        }

        private void ActivateDeepRay(ContentData data)
        {
            // Targets IDs mapped from the selected names. The payload leaves CurrentNode unset and
            // carries only DeepRayEnabled.
            var listCl = new IDsParam(_items
                .Where(item => data.SelectedNames.Contains(item.NameParam))
                .Select(
                    item => item.NetgroupIDParam));

            if (listCl.Any())
            {
                _adminService.InvokeAsync(
                    s => s.BeginApplyMonitorSettings, s => s.EndApplyMonitorSettings,
                        new ApplySettingsByIDParam<MonitorSettingsWithAuditing>
                        {
                            NetgroupIDs = listCl,
                            PayLoad = new MonitorSettingsWithAuditing
                            {
                                MonitorSettings = new MonitorSettings
                                {
                                    DeepRayEnabled = true
                                }
                            }
                        },
                    () => data.Remove(data.SelectedClients));
            }
        }

        private void ActivateBehaviorMonitoringBB(ContentData data)
        {
            // Monitor payload with BehaviourBlockerEnabled, sent to the selected IDs directly,
            // with node names attached.
            var nodeNames = GetNodeNames(_machineNames, data.SelectedNetgroupIDs);
            if (data.SelectedNetgroupIDs.Any())
            {
                _adminService.InvokeAsync(
                    s => s.BeginApplyMonitorSettings, s => s.EndApplyMonitorSettings,
                        new ApplySettingsByIDParam<MonitorSettingsWithAuditing>
                        {
                            NetgroupIDs = data.SelectedNetgroupIDs,
                            PayLoad = new MonitorSettingsWithAuditing
                            {
                                MonitorSettings = new MonitorSettings
                                {
                                    BehaviourBlockerEnabled = true
                                },
                                CurrentNode = nodeNames,
                            }
                        }, () => data.Remove(data.SelectedClients));
            }
        }

        private void ActivateBehaviorMonitoringBeast(ContentData data)
        {
            // Same shape as ActivateBehaviorMonitoringBB, but it sets BeastEnabled instead.
            var nodeNames = GetNodeNames(_machineNames, data.SelectedNetgroupIDs);
            if (data.SelectedNetgroupIDs.Any())
            {
                _adminService.InvokeAsync(
                    s => s.BeginApplyMonitorSettings, s => s.EndApplyMonitorSettings,
                        new ApplySettingsByIDParam<MonitorSettingsWithAuditing>
                        {
                            NetgroupIDs = data.SelectedNetgroupIDs,
                            PayLoad = new MonitorSettingsWithAuditing
                            {
                                MonitorSettings = new MonitorSettings
                                {
                                    BeastEnabled = true
                                },
                                CurrentNode = nodeNames,
                            }
                        }, () => data.Remove(data.SelectedClients));
            }
        }

        private void ActivateAmsi(ContentData data)
        {
            // Same shape again, turning on AmsiEnabled for the selected IDs.
            var nodeNames = GetNodeNames(_machineNames, data.SelectedNetgroupIDs);
            if (data.SelectedNetgroupIDs.Any())
            {
                _adminService.InvokeAsync(
                    s => s.BeginApplyMonitorSettings, s => s.EndApplyMonitorSettings,
                        new ApplySettingsByIDParam<MonitorSettingsWithAuditing>
                        {
                            NetgroupIDs = data.SelectedNetgroupIDs,
                            PayLoad = new MonitorSettingsWithAuditing
                            {
                                MonitorSettings = new MonitorSettings
                                {
                                    AmsiEnabled = true
                                },
                                CurrentNode = nodeNames,
                            }
                        }, () => data.Remove(data.SelectedClients));
            }
        }

        public bool IsExpanded(ContentDataType contentDataType)
        {
            // Returns false for any type the constructor did not register, so such a group always
            // comes back collapsed after a rebuild.
            var result = false;
            if (_isExpandedItems.ContainsKey(contentDataType))
            {
                result = _isExpandedItems[contentDataType];
            }

            return result;
        }

        private void InstallClients(ContentData contentData)
        {
            // Shares the IsBusy guard with Refresh, so an install request during a refresh is
            // ignored.
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            // The install helper is resolved from the composition container on each call instead
            // of being injected.
            var helper = CompositionResolver.Instance.Resolve<InstallHelper>();

            // Relies on a non-empty selection, because it reads the first ID of the first selected
            // entry. That ID goes first, all selected IDs go as the target list, and IsBusy is
            // cleared when the helper's task sequence ends.
            _adminService.InvokeAsync(helper.RemoteInstallClientTask(this, contentData.SelectedNetgroupIDs.First().IDs.First(),
                new IDsParam(contentData.SelectedNetgroupIDs), true), () => IsBusy = false);
        }

        private void UpdateSignatures(ContentData cd)
        {
            // An update request made while another busy operation runs is dropped.
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            // The whole update flow, including warnings and server checks, lives in
            // UpdateSignatureTask. IsBusy stays set until that sequence finishes.
            _adminService.InvokeAsync(UpdateSignatureTask(cd), () => IsBusy = false);
        }

        private IEnumerable<System.Threading.Tasks.Task> RefreshTask()
        {
            // Clears on the UI context first, so stale groups vanish even when no machines are
            // selected and the sequence ends right after this step.
            yield return _uiSync.Execute(() =>
            {
                StatusItems.Clear();
            });

            // Server names are shown only when the machines span more than one distinct server.
            // For example, three machines on SrvA and SrvB give true, and three on SrvA alone give
            // false.
            var showServers = _machineNames.Select(c => c.ServerName).Distinct().Count() > 1;

            // With no machines there is nothing to query, so the view stays empty and _items keeps
            // its previous contents.
            if (!_machineNames.Any())
            {
                yield break;
            }

            // A single status call covers all machines. Every group below is derived in the result
            // callback from that one list, which is also cached in _items.
            yield return _adminService.InvokeAsync<IDsParam, List<ClientStatusItem>>(s => s.BeginGetClientStatusItems, s => s.EndGetClientStatusItems, _machineNames.ToIDsParam(),
                r =>
                {
                    _items = r;

                    // Clients without an installed client form the install group. The total passed
                    // is the full item count, and the server flag here is whether the machine list
                    // has any entry, not showServers, so it is true whenever machines exist at
                    // this point.
                    StatusItems.Add(new ContentData(_items.Where(item => !item.ClientInstalled).Select(k => new ContentDataItem
                    {
                        NameParam = k.NameParam,
                        IDParam = k.NetgroupIDParam,
                        AllowCommand = _serviceSettings.HasWriteMode(k.ServerName),
                        LastAccess = k.LastAccess
                    }), false, _items.Count(), _machineNames.Select(c => c.ServerName).Any(), o => InstallClients(o as ContentData),
                        ResHelper<Res>.Get("StatusView.ClientInstalledOK"), ResHelper<Res>.Get("StatusView.ClientInstalledNotOK"),
                        ContentDataType.Client)
                    {
                        // Restores the expanded state captured in Refresh. The same step repeats
                        // for every group below.
                        Expanded = IsExpanded(ContentDataType.Client),
                        Title = ResHelper<Res>.Get("StatusView.ClientInstalled"),
                        ButtonTitle = ResHelper<Res>.Get("StatusView.InstallClients"),
                    });

                    // Signature status uses a nullable pattern: clients that report nothing are
                    // left out of both the list and the total. For example, with 5 clients where 4
                    // report and 1 of those is outdated, the group lists 1 client against a total
                    // of 4.
                    StatusItems.Add(new ContentData(_items.Where(item => item.SigsUpToDate.HasValue && !item.SigsUpToDate.Value).Select(k => new ContentDataItem
                    {
                        NameParam = k.NameParam,
                        IDParam = k.NetgroupIDParam,
                        AllowCommand = _serviceSettings.HasWriteMode(k.ServerName),
                        LastAccess = k.LastAccess
                    }), false, _items.Count(item => item.SigsUpToDate.HasValue), showServers,
                        o => UpdateSignatures(o as ContentData), ResHelper<Res>.Get("StatusView.SignaturesOK"), ResHelper<Res>.Get("StatusView.SignaturesOutdated"),
                        ContentDataType.Signatures)
                    {
                        Expanded = IsExpanded(ContentDataType.Signatures),
                        Title = ResHelper<Res>.Get("StatusView.SignaturesUpToDate"),
                        ButtonTitle = ResHelper<Res>.Get("StatusView.UpdateSignatures"),
                    });

                    // The guard group applies the same rule: a null GuardParamEnabled neither
                    // lists the client nor counts it in the total.
                    StatusItems.Add(new ContentData(_items.Where(item => item.GuardParamEnabled.HasValue && !item.GuardParamEnabled.Value).Select(k => new ContentDataItem
                    {
                        NameParam = k.NameParam,
                        IDParam = k.NetgroupIDParam,
                        AllowCommand = _serviceSettings.HasWriteMode(k.ServerName),
                    }), false, _items.Count(item => item.GuardParamEnabled.HasValue), showServers, o => ActivateGuard(o as ContentData),
                        ResHelper<Res>.Get("StatusView.GuardActiveOK"), ResHelper<Res>.Get("StatusView.GuardDisabled"),
                        ContentDataType.Guard)
                    {
                        Expanded = IsExpanded(ContentDataType.Guard),
                        Title = ResHelper<Res>.Get("StatusView.GuardActive"),
                        ButtonTitle = ResHelper<Res>.Get("StatusView.Activate"),
                    });

                    // Clients that report the received-mail scan option and have it off are
                    // listed. Clients with no value are excluded.
                    StatusItems.Add(new ContentData(_items.Where(item => item.MailOptionsScanReceived.HasValue && !item.MailOptionsScanReceived.Value).Select(k => new ContentDataItem
                    {
                        NameParam = k.NameParam,
                        IDParam = k.NetgroupIDParam,
                        AllowCommand = _serviceSettings.HasWriteMode(k.ServerName),
                    }), false, _items.Count(item => item.MailOptionsScanReceived.HasValue), showServers, o => ActivateEmailScan(o as ContentData),
                        ResHelper<Res>.Get("StatusView.EMailOK"), ResHelper<Res>.Get("StatusView.EMailDisabled"),
                        ContentDataType.EMailScan)
                    {
                        Expanded = IsExpanded(ContentDataType.EMailScan),
                        Title = ResHelper<Res>.Get("StatusView.EMailScanActive"),
                        ButtonTitle = ResHelper<Res>.Get("StatusView.Activate"),
                    });

                    // Outbreak Shield is listed as missing when mail scanning is off or its own
                    // flag is not true, so a null shield value counts as off. For example, scan on
                    // and shield null lists the client; scan on and shield true does not. The
                    // total reuses the mail-scan count.
                    StatusItems.Add(new ContentData(_items.Where(item => item.MailOptionsScanReceived.HasValue && (!item.MailOptionsScanReceived.Value || item.MailOptionsOutbreakShield != true)).Select(k => new ContentDataItem
                    {
                        NameParam = k.NameParam,
                        IDParam = k.NetgroupIDParam,
                        AllowCommand = _serviceSettings.HasWriteMode(k.ServerName),
                    }), false, _items.Count(item => item.MailOptionsScanReceived.HasValue), showServers, o => ActivateOutbreakShield(o as ContentData),
                        ResHelper<Res>.Get("StatusView.OutbreakShieldOK"), ResHelper<Res>.Get("StatusView.OutbreakShieldDisabled"),
                        ContentDataType.OutbreakShield)
                    {
                        Expanded = IsExpanded(ContentDataType.OutbreakShield),
                        Title = ResHelper<Res>.Get("StatusView.OutbreakShieldActive"),
                        ButtonTitle = ResHelper<Res>.Get("StatusView.Activate"),
                    });

                    // Mirrors the Outbreak Shield rule for the Outlook plugin: the client is
                    // listed if mail scanning is off or the plugin flag is anything but true.
                    StatusItems.Add(new ContentData(_items.Where(item => item.MailOptionsScanReceived.HasValue && (!item.MailOptionsScanReceived.Value || item.MailOptionsOutlookPlugin != true)).Select(k => new ContentDataItem
                    {
                        NameParam = k.NameParam,
                        IDParam = k.NetgroupIDParam,
                        AllowCommand = _serviceSettings.HasWriteMode(k.ServerName),
                    }), false, _items.Count(item => item.MailOptionsScanReceived.HasValue), showServers, o => ActivateOutlookPlugin(o as ContentData),
                        ResHelper<Res>.Get("StatusView.OutlookOK"), ResHelper<Res>.Get("StatusView.OutlookDisabled"),
                        ContentDataType.OutlookPlugin)
                    {
                        Expanded = IsExpanded(ContentDataType.OutlookPlugin),
                        Title = ResHelper<Res>.Get("StatusView.OutlookActive"),
                        ButtonTitle = ResHelper<Res>.Get("StatusView.Activate"),
                    });

                    // HTTP scanning disabled feeds the web audit group. Clients with no
                    // HttpScanEnabled value are excluded from both list and total.
                    StatusItems.Add(new ContentData(_items.Where(item => item.HttpScanEnabled.HasValue && !item.HttpScanEnabled.Value).Select(k => new ContentDataItem
                    {
                        NameParam = k.NameParam,
                        IDParam = k.NetgroupIDParam,
                        AllowCommand = _serviceSettings.HasWriteMode(k.ServerName),
                    }), false, _items.Count(item => item.HttpScanEnabled.HasValue), showServers, o => ActivateWebProtection(o as ContentData),
                        ResHelper<Res>.Get("StatusView.AuditWebOK"), ResHelper<Res>.Get("StatusView.AuditWebDisabled"),
                        ContentDataType.AuditWeb)
                    {
                        Expanded = IsExpanded(ContentDataType.AuditWeb),
                        Title = ResHelper<Res>.Get("StatusView.AuditWebActive"),
                        ButtonTitle = ResHelper<Res>.Get("StatusView.Activate"),
                    });

                    // BankGuard follows the same reported-and-false rule.
                    StatusItems.Add(new ContentData(_items.Where(item => item.BankGuardEnabled.HasValue && !item.BankGuardEnabled.Value).Select(k => new ContentDataItem
                    {
                        NameParam = k.NameParam,
                        IDParam = k.NetgroupIDParam,
                        AllowCommand = _serviceSettings.HasWriteMode(k.ServerName),
                    }), false, _items.Count(item => item.BankGuardEnabled.HasValue), showServers, o => ActivateBankGuard(o as ContentData),
                        ResHelper<Res>.Get("StatusView.BankGuardOK"), ResHelper<Res>.Get("StatusView.BankGuardDisabled"),
                        ContentDataType.BankGuard)
                    {
                        Expanded = IsExpanded(ContentDataType.BankGuard),
                        Title = ResHelper<Res>.Get("StatusView.BankGuardActive"),
                        ButtonTitle = ResHelper<Res>.Get("StatusView.Activate"),
                    });

                    // A client must also have the web extension capability to be listed or
                    // counted. Clients without the capability never appear, even when the flag
                    // reads false.
                    StatusItems.Add(new ContentData(_items.Where(item => item.WebExtensionEnabled.HasValue && !item.WebExtensionEnabled.Value && item.HasWebExtensionCapability).Select(k => new ContentDataItem
                    {
                        NameParam = k.NameParam,
                        IDParam = k.NetgroupIDParam,
                        AllowCommand = _serviceSettings.HasWriteMode(k.ServerName),
                    }), false, _items.Count(item => item.WebExtensionEnabled.HasValue && item.HasWebExtensionCapability), showServers, o => ActivateWebExtension(o as ContentData),
                        ResHelper<Res>.Get("StatusView.WebExtensionOK"), ResHelper<Res>.Get("StatusView.WebExtensionDisabled"),
                        ContentDataType.WebExtension)
                    {
                        Expanded = IsExpanded(ContentDataType.WebExtension),
                        Title = ResHelper<Res>.Get("StatusView.WebExtensionActive"),
                        ButtonTitle = ResHelper<Res>.Get("StatusView.Activate"),
                    });


                    // Keyboard guard group with the usual rule. Its expanded state is read through
                    // IsExpanded like the others.
                    StatusItems.Add(new ContentData(_items.Where(item => item.KeyboardGuardEnabled.HasValue && !item.KeyboardGuardEnabled.Value).Select(k => new ContentDataItem
                    {
                        NameParam = k.NameParam,
                        IDParam = k.NetgroupIDParam,
                        AllowCommand = _serviceSettings.HasWriteMode(k.ServerName),
                    }), false, _items.Count(item => item.KeyboardGuardEnabled.HasValue), showServers, o => ActivateKeyboardGuard(o as ContentData),
                        ResHelper<Res>.Get("StatusView.KeyboardGuardOK"), ResHelper<Res>.Get("StatusView.KeyboardGuardDisabled"),
                        ContentDataType.KeyboardGuard)
                    {
                        Expanded = IsExpanded(ContentDataType.KeyboardGuard),
                        Title = ResHelper<Res>.Get("StatusView.KeyboardGuardActive"),
                        ButtonTitle = ResHelper<Res>.Get("StatusView.Activate"),
                    });


                    // Exploit protection is listed when it is reported and disabled.
                    StatusItems.Add(new ContentData(_items.Where(item => item.ExploitProtectionEnabled.HasValue && !item.ExploitProtectionEnabled.Value).Select(k => new ContentDataItem
                    {
                        NameParam = k.NameParam,
                        IDParam = k.NetgroupIDParam,
                        AllowCommand = _serviceSettings.HasWriteMode(k.ServerName),
                    }), false, _items.Count(item => item.ExploitProtectionEnabled.HasValue), showServers, o => ActivateExploitProtection(o as ContentData),
                        ResHelper<Res>.Get("StatusView.ExploitProtectionOK"), ResHelper<Res>.Get("StatusView.ExploitProtectionDisabled"),
                        ContentDataType.ExploitProtection)
                    {
                        Expanded = IsExpanded(ContentDataType.ExploitProtection),
                        Title = ResHelper<Res>.Get("StatusView.ExploitProtectionActive"),
                        ButtonTitle = ResHelper<Res>.Get("StatusView.Activate"),
                    });

                    // The firewall group is built only if at least one server hosting the selected
                    // machines advertises the Firewall capability. Otherwise the group is left out
                    // of StatusItems entirely.
                    if (_serviceSettings.Server.Where(server => _machineNames.Select(c => c.ServerName).Distinct().Contains(server.Key))
                                    .Any(s => s.Value.Capabilities.HasFlag(Capabilities.Firewall)))
                    {
                        // Firewall items also carry their FirewallEnabled value and last access
                        // time, which the other monitor-based groups do not set.
                        StatusItems.Add(new ContentData(_items.Where(item => item.FirewallEnabled.HasValue && !item.FirewallEnabled.Value).Select(k =>
                                                                              new ContentDataItem
                        {
                            NameParam = k.NameParam,
                            IDParam = k.NetgroupIDParam,
                            AllowCommand = _serviceSettings.HasWriteMode(k.ServerName),
                            FirewallEnabled = k.FirewallEnabled,
                            LastAccess = k.LastAccess
                        }), false, _items.Count(item => item.FirewallEnabled.HasValue), showServers, o => ActivateFirewall(o as ContentData),
                                                                              ResHelper<Res>.Get("StatusView.FirewallOK"), ResHelper<Res>.Get("StatusView.FirewallDisabled"),
                                                                              ContentDataType.Firewall)
                        {
                            Expanded = IsExpanded(ContentDataType.Firewall),
                            Title = ResHelper<Res>.Get("StatusView.FirewallActive"),
                            ButtonTitle = ResHelper<Res>.Get("StatusView.Activate"),
                        });
                    }

                    // Anti-ransomware disabled clients feed ActivateAntiRansomware, which sends
                    // the selected IDs directly.
                    StatusItems.Add(new ContentData(_items.Where(item => item.AntiRansomwareActive.HasValue && !item.AntiRansomwareActive.Value).Select(k => new ContentDataItem
                    {
                        NameParam = k.NameParam,
                        IDParam = k.NetgroupIDParam,
                        AllowCommand = _serviceSettings.HasWriteMode(k.ServerName),
                    }), false, _items.Count(item => item.AntiRansomwareActive.HasValue), showServers,
                            o => ActivateAntiRansomware(o as ContentData), ResHelper<Res>.Get("StatusView.AntiRansonwareOK"),
                            ResHelper<Res>.Get("StatusView.AntiRansomwareDisabled"), ContentDataType.AntiRansomware)
                    {
                        Expanded = IsExpanded(ContentDataType.AntiRansomware),
                        Title = ResHelper<Res>.Get("StatusView.AntiRansomwareActive"),
                        ButtonTitle = ResHelper<Res>.Get("StatusView.Activate"),
                    });

                    // The DeepRay group follows the reported-and-false rule and also carries
                    // LastAccess.
                    StatusItems.Add(new ContentData(_items.Where(item => item.DeepRayEnabled.HasValue && !item.DeepRayEnabled.Value).Select(k => new ContentDataItem
                    {
                        NameParam = k.NameParam,
                        IDParam = k.NetgroupIDParam,
                        AllowCommand = _serviceSettings.HasWriteMode(k.ServerName),
                        LastAccess = k.LastAccess
                    }), false, _items.Count(item => item.DeepRayEnabled.HasValue), showServers, o => ActivateDeepRay(o as ContentData),
                                               ResHelper<Res>.Get("StatusView.DeepRayOK"), ResHelper<Res>.Get("StatusView.DeepRayDisabled"),
                                               ContentDataType.DeepRay)
                    {
                        Expanded = IsExpanded(ContentDataType.DeepRay),
                        Title = ResHelper<Res>.Get("StatusView.DeepRayActive"),
                        ButtonTitle = ResHelper<Res>.Get("StatusView.Activate"),
                    });

                    // The Beast behaviour monitor requires HasBeastCapability in both the filter
                    // and the total, like the web extension group.
                    StatusItems.Add(new ContentData(_items.Where(item => item.BehaviorMonitoringBeastEnabled.HasValue && !item.BehaviorMonitoringBeastEnabled.Value && item.HasBeastCapability).Select(k => new ContentDataItem
                    {
                        NameParam = k.NameParam,
                        IDParam = k.NetgroupIDParam,
                        AllowCommand = _serviceSettings.HasWriteMode(k.ServerName),
                        LastAccess = k.LastAccess
                    }), false, _items.Count(item => item.BehaviorMonitoringBeastEnabled.HasValue && item.HasBeastCapability), showServers, o => ActivateBehaviorMonitoringBeast(o as ContentData),
                                               ResHelper<Res>.Get("StatusView.BehaviorMonitoringBeastOK"), ResHelper<Res>.Get("StatusView.BehaviorMonitoringBeastDisabled"),
                                               ContentDataType.BehaviorMonitoringBeast)
                    {
                        Expanded = IsExpanded(ContentDataType.BehaviorMonitoringBeast),
                        Title = ResHelper<Res>.Get("StatusView.BehaviorMonitoringBeastActive"),
                        ButtonTitle = ResHelper<Res>.Get("StatusView.Activate"),
                    });

                    // AMSI likewise counts only capable clients. A client without the capability
                    // is neither listed nor counted.
                    StatusItems.Add(new ContentData(_items.Where(item => item.AmsiEnabled.HasValue && !item.AmsiEnabled.Value && item.HasAmsiCapability).Select(k => new ContentDataItem
                    {
                        NameParam = k.NameParam,
                        IDParam = k.NetgroupIDParam,
                        AllowCommand = _serviceSettings.HasWriteMode(k.ServerName),
                        LastAccess = k.LastAccess
                    }), false, _items.Count(item => item.AmsiEnabled.HasValue && item.HasAmsiCapability), showServers, o => ActivateAmsi(o as ContentData),
                                                                             ResHelper<Res>.Get("StatusView.AmsiOK"), ResHelper<Res>.Get("StatusView.AmsiDisabled"),
                                                                             ContentDataType.Amsi)
                    {
                        Expanded = IsExpanded(ContentDataType.Amsi),
                        Title = ResHelper<Res>.Get("StatusView.AmsiActive"),
                        ButtonTitle = ResHelper<Res>.Get("StatusView.Activate"),
                    });
                });
        }

        /// <summary>
        /// Runs as a task sequence. Each yield lets the service finish one step before the next is
        /// evaluated, and dt in the server loop depends on this.
        /// </summary>
        private IEnumerable<System.Threading.Tasks.Task> UpdateSignatureTask(ContentData data)
        {
            // Selected clients with no installed client cannot receive a signature update. They
            // are split off here, matched by name against the cached list.
            var machinesWithoutClient = _items.Where(item => !item.ClientInstalled && data.SelectedNames.Contains(item.NameParam)).ToList();

            // Removes the IDs of those client-less machines from the selection. For example,
            // selecting A, B and C where B has no client leaves A and C.
            var machines = data.SelectedNetgroupIDs.Except(
                    new IDsParam(machinesWithoutClient.Select(item => item.NetgroupIDParam)))
                .ToList();

            if (machines.Any())
            {
                // Requests the update for the remaining machines. No completion callback is
                // passed, because the UI work follows as the next step in the sequence.
                yield return _adminService.InvokeAsync(
                    s => s.BeginSetUpdate, s => s.EndSetUpdate, new ItemPair<IDsParam, bool>(new IDsParam(machines), false), (Action)null);

                // Runs on the UI context because it changes the group's collection and shows a
                // dialog.
                yield return _uiSync.Execute(() =>
                {
                    // Only the updated clients leave the group. Client-less ones stay selected and
                    // listed, matched by netgroup ID.
                    data.Remove(
                        data.SelectedClients.Where(d => !machinesWithoutClient.Any(
                            item =>
                                item.NetgroupIDParam == d.IDParam)));
                    _uiVisualizer.ShowInformation(
                        string.Format(System.Globalization.CultureInfo.CurrentCulture,
                            ResHelper<Res>.Get("StatusView.JobSent")), null, null, null);
                });
            }

            // Warns about the skipped client-less machines, naming them comma-separated. This
            // warning is not yielded, so the sequence does not wait for it before the server
            // checks.
            if (machinesWithoutClient.Any())
            {
                var machineNames = machinesWithoutClient.Select(item => item.MachineName).Join(", ");
                _uiVisualizer.ShowWarning(
                    string.Format(System.Globalization.CultureInfo.CurrentCulture,
                        ResHelper<Res>.Get("StatusView.UpdateSignaturesAbort"), machineNames), null, null);
            }

            // Each distinct server of the updated machines is checked once. If every selection was
            // client-less, machines is empty and nothing is checked.
            foreach (var server in machines.Select(s => s.ServerName).Distinct())
            {
                // Reset for each server so a result from one server never leaks into the next. If
                // the call produces no result, dt stays null and no warning follows.
                DateTime? dt = null;
                // The secondary-MMS flag is read from the server settings for this server name,
                // and the callback stores the returned time in dt.
                yield return _adminService.InvokeAsync<GetLastMmsSignatureUpdateTimeParam, DateTime>(
                    s => s.BeginGetLastMmsSignatureUpdateTime, s => s.EndGetLastMmsSignatureUpdateTime,
                        new GetLastMmsSignatureUpdateTimeParam
                        {
                            ServerName = server,
                            IsSecondary = _serviceSettings.Server[server].IsSecondaryMms
                        }, r => dt = r);

                // Signatures count as stale when the server's last MMS update is more than one day
                // before now. For example, an update 30 hours ago triggers the warning, and one 20
                // hours ago does not.
                if (dt.HasValue && dt.Value < DateTime.Now.AddDays(-1))
                {
                    // This warning is yielded, so navigation waits until the user has seen it.
                    yield return _uiVisualizer.ShowWarning(
                        string.Format(System.Globalization.CultureInfo.CurrentCulture,
                            ResHelper<ControlsRes>.Get("Common.WarningMMSSignaturesOutdated"), server), null, null);
                    // Switches to the server module and asks the tree to select the MMS cluster
                    // node, sending the user to where the stale signatures can be handled.
                    _messenger.Publish(new ModuleChangedEvent(ModuleType.Server), false);
                    _messenger.Publish(new RequestTreeSelectEvent(NotificationBarRequestType.MMSCluster), false);
                }
            }
        }

        /// <summary>
        /// Guard activation uses its own service call with the selected IDs directly. Completion
        /// removes the selected clients from the group.
        /// </summary>
        private void ActivateGuard(ContentData data)
        {
            if (data.SelectedNetgroupIDs.Any())
            {
                _adminService.InvokeAsync(s => s.BeginEnableGuard, s => s.EndEnableGuard, data.SelectedNetgroupIDs,
                                          () => data.Remove(data.SelectedClients));
            }
        }

        private void ActivateEmailScan(ContentData data)
        {
            // Target IDs come from the name lookup in _items, so only clients present in the last
            // refresh are addressed.
            var netgroupIDs = new IDsParam(_items.Where(item => data.SelectedNames.Contains(item.NameParam)).Select(
                item => item.NetgroupIDParam));

            if (netgroupIDs.Any())
            {
                // Sends a complete mail configuration: protection, received and outgoing scans and
                // the Outlook plugin are all on, IMAP, SMTP and POP3 processing are enabled, and
                // default signature-download settings are included. DiffEmailSettings is set to
                // the defaults alongside it.
                _adminService.InvokeAsync(
                    s => s.BeginApplyEMailSettings, s => s.EndApplyEMailSettings,
                        new ApplySettingsByIDParam<EMailSettingsWithAuditing>
                        {
                            NetgroupIDs = netgroupIDs,
                            PayLoad = new EMailSettingsWithAuditing
                            {
                                EmailSettings = new EMailSettings
                                {
                                    MailSettings = new MailParam
                                    {
                                        MailProtectionEnabled = true,
                                        ScanReceived = true,
                                        EnableOutlookPlugin = true,
                                        ScanOutgoing = true,
                                    },
                                    MailPortSettings = new MailPortViewOptions
                                    {
                                        ProcessImap = true,
                                        ProcessSmtp = true,
                                        ProcessPop3 = true
                                    },
                                    MailSignatureDownloadSettings = MailSignatureDownloadParam.GetDefault(),
                                },
                                DiffEmailSettings = EMailSettings.GetDefault(),
                            }
                        }, () => data.Remove(data.SelectedClients));
            }
        }

        /// <summary>
        /// Outbreak Shield has a dedicated enable call taking the selected IDs.
        /// </summary>
        private void ActivateOutbreakShield(ContentData data)
        {
            if (data.SelectedNetgroupIDs.Any())
            {
                _adminService.InvokeAsync(s => s.BeginEnableOutbreakShield, s => s.EndEnableOutbreakShield, data.SelectedNetgroupIDs,
                                          () => data.Remove(data.SelectedClients));
            }
        }

        /// <summary>
        /// Produces a comma-joined list of tree item names whose ID and server match an entry in
        /// the selection. The server comparison ignores case.
        /// </summary>
        private string GetNodeNames(List<ClientTreeItem> clientTreeItems, IDsParam idsParam)
        {
            // A missing list or selection yields an empty string rather than an exception, so
            // callers can pass the result straight on as CurrentNode.
            if (clientTreeItems == null || idsParam == null)
            {
                return string.Empty;
            }

            // Collects names in tree order. A tree item is added once per matching selection
            // entry, so duplicate selection entries produce duplicate names.
            var selectedNodeNames = new List<string>();
            foreach (var selectedTreeItem in clientTreeItems)
            {
                foreach (var selectedItem in idsParam.Items())
                {
                    // Both parts must match. For example, a tree item with ID 4 on "SrvA" matches
                    // a selection entry with ID 4 on "srva", but not one with ID 4 on "SrvB".
                    if (selectedTreeItem.ID == selectedItem.ID && string.Equals(selectedTreeItem.ServerName, selectedItem.ServerName, StringComparison.OrdinalIgnoreCase))
                    {
                        selectedNodeNames.Add(selectedTreeItem.Name);
                    }
                }
            }

            // An empty match list gives an empty string. Two matches named PC1 and PC2 give
            // "PC1,PC2", with no space after the comma.
            return selectedNodeNames.Join(",");
        }

        #endregion Methods 
    }
}
