/*
 * Loads, edits and saves the sync settings of the node selected in the client tree. RefreshTask
 * fetches SyncSettings from the admin service, or falls back to defaults when no connected server
 * is selected. It then splits the cron string's hour field into StartSyncHour and EndSyncHour for
 * the view. ApplyTask and SetChangeModuleMessage work the other way: they rebuild the cron string
 * from those two hours and diff it against _oldSettings, then either save or raise an
 * unsaved-changes prompt. _oldSettings is the baseline shared by all three, and it is null until a
 * refresh returns data.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Views;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.PresentationModels
{
    [Export(typeof(ISyncSettingsViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class SyncSettingsViewModel : ViewManageable, ISyncSettingsViewModel
    {
        #region Member variables

        /// <summary>
        /// Baseline for diffing, taken from the last loaded or saved settings; it is set to null
        /// when no connected server is selected.
        /// </summary>
        private SyncSettings _oldSettings;
        
        #endregion

        protected override bool IsSelectionValid
        {
            // Server nodes are valid, and so are the engine-zone kinds counted by
            // IsRestrictedToMainMms.
            get { return CurrentTreeItem.Current.Type == TabNetgroup.NetgroupType.Server || IsRestrictedToMainMms; }
        }

        public bool IsRestrictedToMainMms
        {
            get
            {
                return CurrentTreeItem.Current.Type == TabNetgroup.NetgroupType.EngineZone ||
                       CurrentTreeItem.Current.Type == TabNetgroup.NetgroupType.SuperEngineZone;
            }
        }

        public bool ShowSubnetServer
        {
            get
            {
                var parameter = CurrentTreeItem;
                if (parameter == null)
                {
                    return false;
                }
                ICollection<string> servers = parameter.ServerNames;
                // True when at least one of the node's servers is known to the service settings,
                // is not Exchange-only and is not the home server.
                return servers.Any(s => _serviceSettings.Server.ContainsKey(s) && !_serviceSettings.IsExchangeOnly(s) && 
                    !_serviceSettings.Server[s].IsHomeServer);
            }
        }

        private SyncSettingsItemViewModel _settings;

        public SyncSettingsItemViewModel Settings
        {
            get { return _settings; }
            set
            {
                _settings = value;
                NotifyPropertyChanged("Settings");
            }
        }

        private int _startSyncHour;

        public int StartSyncHour
        {
            get { return _startSyncHour; }
            set
            {
                _startSyncHour = value;
                NotifyPropertyChanged("StartSyncHour");
            }
        }

        private int _endSyncHour;

        public int EndSyncHour
        {
            get { return _endSyncHour; }
            set
            {
                _endSyncHour = value;
                NotifyPropertyChanged("EndSyncHour");
            }
        }

        [ImportingConstructor]
        public SyncSettingsViewModel(IMessenger messenger, IViewSaveProxy saveProxy,
            IUIVisualizerService uiVisualizer, IAdminServiceSettings serviceSettings, IUISyncContext uiSync, 
            IAdminServiceProvider adminService, IModuleContextService moduleService, IAdminSettings settings)
            : base(messenger, saveProxy, uiVisualizer, serviceSettings, adminService, moduleService, settings, uiSync, new SyncSettingsView())
        {
            // Apply and Reject depend on write mode, while the group and apply-all commands can
            // never execute because their predicates return false.
            ApplyCommand = new DelegateCommand(OnApply, _ => IsWriteMode);
            ApplyClientForGroupCommand = new DelegateCommand(OnApplyGroup, _ => false);
            ApplyAllCommand = new DelegateCommand(OnApplyAll, _ => false);
			RejectCommand = new DelegateCommand(OnReject, _ => IsWriteMode);
            // An empty SyncSettings gives the bindings a non-null object before the first refresh
            // completes.
            Settings = new SyncSettingsItemViewModel(new SyncSettings(), false);
            View.DataContext = this;
        }

        #region Public methods

        public override void SetChangeModuleMessage(RequestModuleChangeEvent e)
        {
            // The message is cleared first so a prompt from an earlier check does not linger when
            // the checks below return early.
            _moduleService.ChangeModuleMessage = string.Empty;

            if (_oldSettings == null || !IsWriteMode)
            {
                return;
            }

            // The hour pickers are folded back into the cron string before diffing; without this,
            // edits made only to the hours would not count as changes.
            Settings.SyncSettings.SyncTimesCronFormat = SyncTimesToCrontabString();

            if (ObjectComparer.CreateDiff(_oldSettings, Settings.SyncSettings) != null)
            {
                _moduleService.ChangeModuleMessage = ResHelper<Res>.Get("Common.MsgTextSaveSettings");
            }
        }

        protected override void ApplyClientTreeSelection(ClientTreeSelectedEvent e)
        {
            base.ApplyClientTreeSelection(e);
            // These properties derive from CurrentTreeItem, which the base call has just changed.
            NotifyPropertyChanged("IsWriteMode","IsSelectionValid","IsRestrictedToMainMms");
        }

        #endregion

        #region Protected methods

        protected override IEnumerable<Task> RefreshTask()
        {
            if (SelectedAndConnectedServers.Count > 0)
            {
                yield return _adminService.InvokeAsync<IDParam, SyncSettings>(a => a.BeginGetSyncSettings, a => a.EndGetSyncSettings, CurrentTreeItem.Current.IDParam, r =>
                {
                    // A null result leaves the previous settings and baseline untouched.
                    if (r == null)
                    {
                        return;
                    }
                    // The baseline is a separate SyncSettings built from the result, so edits
                    // bound to Settings are compared against it rather than against themselves.
                    _oldSettings = new SyncSettings(r);
                    Settings = new SyncSettingsItemViewModel(r, _serviceSettings.IsAzureEnvironment(CurrentTreeItem.Current.ServerName));
                    CrontabToSyncTimes(Settings.SyncSettings.SyncTimesCronFormat);
                });
            }
            else
            {
                yield return _uiSync.Execute(() =>
                {
                    // With no connected server there is nothing to diff against, so
                    // SetChangeModuleMessage stays silent until a real load.
                    _oldSettings = null;
                    Settings = new SyncSettingsItemViewModel(new SyncSettings(), _serviceSettings.IsAzureEnvironment(CurrentTreeItem.Current.ServerName));
                    CrontabToSyncTimes(Settings.SyncSettings.SyncTimesCronFormat);
                    ConflictingItems.Clear();
                });
            }
        }

        protected override IEnumerable<Task> ApplyTask(ApplyType applyType, IDsParam netgroupIDs = null)
        {
            Settings.SyncSettings.SyncTimesCronFormat = SyncTimesToCrontabString();

            // ApplyDiff sends only the changed values; any other apply type sends the whole
            // settings object.
            var saveData = (applyType == ApplyType.ApplyDiff ?
                ObjectComparer.CreateDiff(_oldSettings, Settings.SyncSettings) :
                Settings.SyncSettings);

            if (saveData == null)
            {
                // A null diff means nothing changed, so no service call is made.
                yield break;
            }

            yield return _adminService.InvokeAsync(a => a.BeginApplySyncSettings, a => a.EndApplySyncSettings,
                new NetgroupIDSettingsContainer<SyncSettings>()
                {
                    NetgroupIDs = new IDsParam(CurrentTreeItem.Current.IDParam),
                    Param = saveData
                }, 
                ()=>
                {
                    // After a successful save the baseline matches the current state, so the next
                    // diff is empty.
                    _oldSettings = new SyncSettings(Settings.SyncSettings);               
                });
        }

        #endregion

        #region Private methods

        private void CrontabToSyncTimes(string cronString)
        {
            try
            {
                string hourToken = null;
                // An empty or whitespace cron string returns early below and keeps the hours
                // already shown.
                if (!string.IsNullOrWhiteSpace(cronString))
                {
                    // The hour field is the third space-separated token; a string with fewer
                    // tokens throws, and the catch resets both hours to 0.
                    hourToken = cronString.Split(' ')[2];
                }
                string[] hours = null;
                if (!string.IsNullOrWhiteSpace(hourToken))
                {
                    hours = hourToken.Split(',');
                }
                if (hours == null)
                {
                    return;
                }
                int tempHour;
                // The start comes from the first comma part and the end from the last. For
                // example, "22-23,0-5" gives start 22 and end 6, and "8-17" gives start 8 and end
                // 18.
                StartSyncHour = Int32.TryParse(hours.First().Split('-').First(),
                    out tempHour) ? tempHour : 0;
                // One is added because EndSyncHour is exclusive, while the cron range ends on its
                // last included hour.
                EndSyncHour = Int32.TryParse(hours.Last().Split('-').Last(),
                    out tempHour) ? tempHour + 1 : 0;                
            }
            catch
            {
                StartSyncHour = 0;
                EndSyncHour = 0;
            }
        }

        private string SyncTimesToCrontabString()
        {
            // Without a time period the cron string is empty, which also means CrontabToSyncTimes
            // leaves the hours as they are on the next load.
            if (!Settings.UseTimePeriod)
            {
                return string.Empty;
            }

            var hours = new StringBuilder();

            if (StartSyncHour == EndSyncHour)
            {
                // Equal start and end hours produce only the start hour, for example "* * 8 ? * *
                // *".
                return $"* * {StartSyncHour} ? * * *";
            }
            hours.Append("* * ");
            // A one-hour window such as 8 to 9 writes just "8", with no range.
            if (StartSyncHour == EndSyncHour - 1)
            {
                hours.Append(StartSyncHour);
            }
            else if (StartSyncHour < EndSyncHour)
            {
                // A normal window such as 8 to 18 becomes "8-17", because the cron range includes
                // its end.
                hours.Append($"{StartSyncHour}-{EndSyncHour-1}");
            }
            else
            {
                // The window wraps past midnight and is split into two ranges. For example, 22 to
                // 6 gives "22-23,0-5", 23 to 0 gives "23", and 22 to 1 gives "22-23,0".
                hours.Append(StartSyncHour);
                if (StartSyncHour != 23)
                {
                    hours.Append("-23");
                }
                if (EndSyncHour != 0)
                {
                    hours.Append(",0");
                    if (EndSyncHour > 1)
                    {
                        hours.Append($"-{EndSyncHour - 1}");
                    }
                }
            }
            // The fixed fields after the hour field complete the seven-field string that
            // CrontabToSyncTimes splits on spaces.
            hours.Append(" ? * * *");
            return hours.ToString();
        }

        #endregion
    }
}
