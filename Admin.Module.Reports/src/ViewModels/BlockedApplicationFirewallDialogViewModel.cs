/*
 * Turns a blocked-application report string into list items, loads the firewall rule sets of one
 * server, and lets the user create Allow policies for chosen applications on chosen rule sets.
 * UpdateView parses the report and starts the rule-set request. The two selector commands record
 * the current selections and refresh the Unblock command's enabled state. OnUnblock marks the
 * dialog busy and hands the steps of UnBlockTask to the admin service. Those steps send one policy
 * per application and rule-set pair, then remove the handled items on the UI context. The
 * selection collections are the shared state read by both the Unblock guard and the task.
 */
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.Dialogs;
using System.Collections.Generic;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Res1 = Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Controls.Converters;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall;
using System.Text;
using Dalnolio.AntiVirus.Business.Admin.Controls.TriggerActions;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.Resources;
using Res = Dalnolio.AntiVirus.Business.Admin.Module.Reports.Resources.Res;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabPolicy;
using Control = System.Windows.Controls.Control;
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.ViewModels
{
    /// <summary>
    /// NonShared creation makes MEF build a new instance, and so a new view, for each import.
    /// </summary>
    [Export(typeof(IBlockedApplicationFirewallDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class BlockedApplicationFirewallDialogViewModel : ViewDialogModelBase, IBlockedApplicationFirewallDialogViewModel
    {
        private readonly IAdminServiceProvider _adminService;
        private readonly IUISyncContext _uiSync;
        private readonly IAdminSettings _settings;
        /// <summary>
        /// Set by UpdateView and used as the only server name in the rule-set request.
        /// </summary>
        private string _server;
        public Control View { get; private set; }

        /// <summary>
        /// Backed by the base class value store with a default of false; true from the start of an
        /// unblock until its completion callback runs.
        /// </summary>
        public bool IsBusy { get { return GetValue<bool>("IsBusy", false); } set { SetValue("IsBusy", value); } }

        public ObservableCollection<FirewallRuleSet> RuleSets
        {
            get { return _ruleSets; }
        }

        public ObservableCollection<FirewallExtendedDataViewModel> ApplicationItems
        {
            get { return _applicationItems; }
        }

        public DelegateCommand UnblockCommand { get; private set; }
        public ICommand CloseCommand { get; private set; }
        public ICommand UpdateSelectedRuleSetsCommand { get; private set; }
        public ICommand UpdateSelectedApplicationsCommand { get; private set; }
        #region Privates

        /// <summary>
        /// Changed only through ReplaceRange, so the bound list is swapped as a whole rather than
        /// merged.
        /// </summary>
        private readonly ObservableCollectionEx<FirewallRuleSet> _ruleSets = new ObservableCollectionEx<FirewallRuleSet>();
        private readonly ObservableCollectionEx<FirewallExtendedDataViewModel> _applicationItems = new ObservableCollectionEx<FirewallExtendedDataViewModel>();
        /// <summary>
        /// Hold what the two selectors last reported; the Unblock guard and UnBlockTask both read
        /// these.
        /// </summary>
        private readonly ObservableCollectionEx<FirewallRuleSet> _selectedRuleSets = new ObservableCollectionEx<FirewallRuleSet>();
        private readonly List<FirewallExtendedDataViewModel> _selectedApplications = new List<FirewallExtendedDataViewModel>();
        #endregion

        [ImportingConstructor]
        public BlockedApplicationFirewallDialogViewModel(IAdminServiceProvider adminService, IUISyncContext uiSync, IAdminSettings settings)
        {
            _adminService = adminService;
            _uiSync = uiSync;
            _settings = settings;
            // Unblock is enabled only while at least one application and at least one rule set are
            // selected. The guard is not re-evaluated by itself, so every place that changes a
            // selection calls RaiseCanExecuteChanged.
            UnblockCommand = new DelegateCommand((o) => OnUnblock(o), (o) => _selectedApplications != null && _selectedApplications.Any() && _selectedRuleSets !=null &&  _selectedRuleSets.Any());
            UpdateSelectedRuleSetsCommand = new DelegateCommand((o) => OnUpdateSelectedRuleSets(o));
            UpdateSelectedApplicationsCommand = new DelegateCommand((o) => OnUpdateSelectedApplications(o));
            CloseCommand = new DelegateCommand((o) => OnClose(o));
           // The view binds to this instance, so it must be created after the commands are
           // assigned.
           View = new BlockedApplicationFirewallDialog { DataContext = this };
        }

        private void OnUpdateSelectedRuleSets(object obj)
        {
            // If the argument is not selector event args, the old selection is kept, but the
            // enabled state is still refreshed.
            var args = obj as MapSelectorEventArgs;
            if (args != null)
            {
                _selectedRuleSets.ReplaceRange(args.SelectedItems.Cast<FirewallRuleSet>());
            }
            UnblockCommand.RaiseCanExecuteChanged();
        }

        private void OnUpdateSelectedApplications(object obj)
        {
            var args = obj as MapSelectorEventArgs;
            if (args != null)
            {
                _selectedApplications.ReplaceRange(args.SelectedItems.Cast<FirewallExtendedDataViewModel>());
            }
            UnblockCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// The report is parsed synchronously, while the rule sets arrive later through the
        /// callback. A null result leaves the previous rule sets in place, and a null report makes
        /// the parser's Split call throw.
        /// </summary>
        public void UpdateView(string report, string server, long? tenantId)
        {
            _server = server;
            _applicationItems.ReplaceRange(ParseFirewallExtendedData(report).Select((item) => new FirewallExtendedDataViewModel(item)));

            _adminService.InvokeAsync<GetFirewallRulesetParam, List<FirewallRuleSet>>(service => service.BeginGetFirewallRuleSets,
                                        service => service.EndGetFirewallRuleSets,
                                        new GetFirewallRulesetParam() { ServerNames = new List<string> { _server }, TenantId = tenantId },
                                        (a) =>
                                        {
                                            if (a != null)
                                            {
                                                _ruleSets.ReplaceRange(a);
                                            }
                                        });
        }

        private void OnClose(object obj)
        {
            RaiseCloseRequest(true);
        }

        /// <summary>
        /// Runs lazily: the policy parameters are built only when the admin service first advances
        /// the enumerator. Every selected rule set is paired with every selected application, so 2
        /// rule sets and 3 applications give 6 policies in a single add request.
        /// </summary>
        private IEnumerable<Task> UnBlockTask()
        {
            var addPolicyParams = new List<AddFirewallPolicyParam>();

            foreach (var ruleSet in _selectedRuleSets)
            {
                foreach (var item in _selectedApplications.Select(item => item.FirewallExtendedData))
                {
                    // The username comes from the settings entry whose server matches the rule
                    // set's server, compared case-insensitively; if none matches, the description
                    // uses the Unknown text.
                    var login = _settings.ServerData.Find(s => String.Equals(s.Server, ruleSet.ServerName, StringComparison.OrdinalIgnoreCase));

                    var policy = new PolicyItem
                    {
                        Access = Access.Allow,
                        ApplicationName = item.ApplicationName,
                        PolicyName = !string.IsNullOrEmpty(item.ApplicationName) ? FileNameConverter.Convert(item.ApplicationName) : ResHelper<Res1>.Get("Common.Unknown"),
                        Direction = item.Direction,
                        StartPort = item.StartPort,
                        EndPort = item.EndPort,
                        Protocol = (Protocol)item.Protocol,
                        UseCase = UseCase.RedAndAfterHours,
                        ReferenceApplication = !string.IsNullOrEmpty(item.ReferenceApplication) ? item.ReferenceApplication : ResHelper<Res1>.Get("Common.Unknown"),
                        Description = String.Format(ResHelper<Res>.Get("BlockedApplicationFirewallDialog.AllowApplicationString"), login != null ? login.Username : ResHelper<Res1>.Get("Common.Unknown"), DateTime.Now),
                        ServerName = ruleSet.ServerName,
                    };
                    // ID.Value requires every selected rule set to carry an ID; a rule set without
                    // one throws here.
                    addPolicyParams.Add(new AddFirewallPolicyParam(policy, ruleSet.ID.Value));
                }
            }
            // The add request is yielded first, so the cleanup task below is only created once the
            // enumerator moves past it.
            yield return
                _adminService.InvokeAsync(service => service.BeginAddFirewallPolicy, service => service.EndAddFirewallPolicy,
                    addPolicyParams);
            yield return _uiSync.Execute(() =>
                                         {
                                             // Removing the handled items and clearing the
                                             // selection disables Unblock until new selections
                                             // arrive.
                                             _applicationItems.RemoveRange(_selectedApplications);
                                             _selectedApplications.Clear();
                                             UnblockCommand.RaiseCanExecuteChanged();
                                         });
            
        }

        private void OnUnblock(object obj)
        {
            IsBusy = true;
            // The completion callback resets IsBusy, so the dialog leaves the busy state after the
            // yielded steps are processed.
            _adminService.InvokeAsync(UnBlockTask(), () => IsBusy = false);
        }

        /// <summary>
        /// Records are separated by the "&lt;N:&gt;" marker, with empty pieces dropped, and are
        /// numbered from 1 in report order.
        /// </summary>
        public static List<FirewallExtendedData> ParseFirewallExtendedData(string data)
        {
            var result = new List<FirewallExtendedData>();
            var id = 1;
            foreach (var item in data.Split(new[] { "<N:>" }, StringSplitOptions.RemoveEmptyEntries))
            {
                var entry = new FirewallExtendedData();
                entry.ID = id++;
                // Any tag of capital letters between "<" and ":>" is located; unknown tags are
                // ignored but still end the value of the tag before them.
                var matches = Regex.Matches(item, "<[A-Z]+:>");
                var matchList = new List<KeyValuePair<string, int>>();
                foreach (Match kvp in matches)
                {
                    matchList.Add(new KeyValuePair<string, int>(kvp.Value, kvp.Index));
                }
                var textLen = item.Length;
                // Tags are walked from last to first, so each value runs from the end of its tag
                // to the start of the next tag. For "<C:>|app.exe|<P:>|ref|", P is read from index
                // 17 to 22 as "ref", then C from 4 to 13 as "app.exe". With duplicate tags, the
                // earliest occurrence is applied last and wins.
                for (var j = matchList.Count - 1; j >= 0; j--)
                {
                    var kvp = matchList[j];
                    var dataStartIndex = kvp.Value + kvp.Key.Length;
                    var dataText = item.Substring(dataStartIndex, textLen - dataStartIndex).Trim();
                    switch (kvp.Key)
                    {
                        case "<ID:>":
                            var idData = dataText.Split('|');
                            // Field 0 of the split value is skipped; missing fields default to 0.
                            entry.ProfileId = idData.Length > 1 ? idData[1].ToInt() : 0;
                            entry.PolicyId = idData.Length > 2 ? idData[2].ToInt() : 0;
                            break;
                        case "<P:>":
                            entry.ReferenceApplication = dataText.Trim('|');
                            break;
                        case "<C:>":
                            entry.ApplicationName = dataText.Trim('|');
                            break;
                        case "<D:>":
                            var descData = dataText.Split('|');
                            entry.Name = descData.Length > 1 ? descData[1] : string.Empty;
                            entry.Reason = descData.Length > 2 ? descData[2] : string.Empty;
                            if (descData.Length > 3)
                            {
                                // Codes 1, 2 and 3 map to inbound, outbound and both. Any other
                                // code leaves Direction unchanged, while a value with no field 3
                                // at all becomes InBound.
                                switch (descData[3].ToInt())
                                {
                                        case 1:
                                        entry.Direction = Direction.InBound;
                                        break;
                                        case 2:
                                        entry.Direction = Direction.OutBound;
                                        break;
                                        case 3:
                                        entry.Direction = Direction.Both;
                                        break;
                                        default:
                                        break;
                                }
                            }
                            else
                            {
                                entry.Direction = Direction.InBound;
                            }
                            entry.Protocol = descData.Length > 4 ? descData[4].ToInt() : 0;
                            break;
                        case "<PL:>":
                            var portData = dataText.Split('|');
                            var sPortSB = new StringBuilder();
                            var ePortSB = new StringBuilder();
                            // Fields from index 1 are read as start/end pairs. "|80|80|443|445|"
                            // gives start ports "80|443" and end ports "80|445", and a trailing
                            // unpaired value is dropped.
                            for (var k = 1; k < portData.Length - 1; k += 2)
                            {
                                sPortSB.Append(portData[k] + "|");
                                ePortSB.Append(portData[k + 1] + "|");
                            }
                            entry.StartPort = sPortSB.ToString().Trim('|');
                            entry.EndPort = ePortSB.ToString().Trim('|');
                            break;
                    }
                    // The next, earlier tag's value must stop where this tag begins.
                    textLen = kvp.Value;
                }
                // Applied after all tags are read, including when a record had no C or P tag.
                entry.ApplicationName = FileNameConverter.Convert(entry.ApplicationName);
                entry.ReferenceApplication = FileNameConverter.Convert(entry.ReferenceApplication);
                result.Add(entry);
            }
            return result;
        }
    }
}
