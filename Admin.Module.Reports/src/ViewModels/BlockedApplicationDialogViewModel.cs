/*
 * View model for a dialog that lists the applications found in a report's extended data and lets
 * the administrator answer the block with an allow or a deny message to the client. UpdateView
 * stores the report, parses its items, selects the first one and starts the client selector
 * loading the report's server and netgroup. Both action commands first run Validate, which
 * requires a netgroup selection, then go through SendMessage. SendMessage opens a message dialog,
 * and on commit that dialog sends an Allow or Deny message tagged with the report ID. Deny also
 * removes the item from the list once the message is sent; Unblock first shows the used-properties
 * dialog for the item.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.Resources;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.ViewModels
{
    /// <summary>
    /// MEF creates a new instance for each import because of the NonShared policy, so dialog state
    /// is never shared between openings.
    /// </summary>
    [Export(typeof(IBlockedApplicationDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class BlockedApplicationDialogViewModel : ViewDialogModelBase, IBlockedApplicationDialogViewModel
    {
        #region services

        private readonly IAdminServiceProvider _adminService;
        private readonly IUIVisualizerService _uiVisualizer;
        /// <summary>
        /// Set by UpdateView and read when the message dialog is loaded and sent, for the user name
        /// and report ID.
        /// </summary>
        private ReportItem _report;

        #endregion

        #region ctor

        [ImportingConstructor]
        public BlockedApplicationDialogViewModel(IAdminServiceProvider adminService, IClientSelectorViewModel csViewModel, IUIVisualizerService uiVisualizer)
        {
            // Unblock and Deny share one condition, so every setter that affects it raises
            // CanExecuteChanged on both.
            UnblockCommand = new DelegateCommand(OnUnblock, o => (UseBlacklist || UseWhitelist) && SelectedApplicationItem != null);
            DenyCommand = new DelegateCommand(OnDeny, o => (UseBlacklist || UseWhitelist) && SelectedApplicationItem != null);
            CloseCommand = new DelegateCommand(OnClose);

            CSView = csViewModel.View;

            _adminService = adminService;
            _uiVisualizer = uiVisualizer;

            // The CSView rule passes only when at least one netgroup is selected; Validate
            // evaluates it before any message is sent.
            AddRule("CSView", new ValidateRule(() => SelectedNetgroupIDs != null && SelectedNetgroupIDs.ExtendedCount() > 0));

            // The view is built last, so the commands and CSView already exist when it takes this
            // object as its DataContext.
            View = new BlockedApplicationDialog
            {
                DataContext = this
            };
        }

        #endregion

        #region public properties

        public System.Windows.Controls.Control View { get; private set; }

        public ICommand UnblockCommand { get; private set; }
        public ICommand DenyCommand { get; private set; }

        public ICommand CloseCommand { get; private set; }

        [Rule(typeof(Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res), "Common.WarningSelectClient")]
        public Control CSView { get; private set; }
        /// <summary>
        /// This is null when CSView is not a ClientSelector or its DataContext is not a
        /// ClientSelectorViewModel, and the CSView rule then fails.
        /// </summary>
        public IDsParam SelectedNetgroupIDs => ((CSView as ClientSelector)?.DataContext as ClientSelectorViewModel)?.SelectedNetgroupIDs;

        public bool EditVendorRules
        {
            // The stored value defaults to true but reads as false whenever UseBlacklist is off;
            // the UseBlacklist setter raises the change notification for this property.
            get { return GetValue(true) && UseBlacklist; }
            set { SetValue(value); }
        }

        public ObservableCollection<ApplicationExtendedData> ApplicationItems
        {
            get { return GetValue((ObservableCollection<ApplicationExtendedData>)null); }
            set { SetValue(value); }
        }

        /// <summary>
        /// This is kept in a plain field with BlockAndReplace as its start value, unlike the other
        /// properties, which live in the GetValue/SetValue store.
        /// </summary>
        private BlacklistAction _blacklistAction = BlacklistAction.BlockAndReplace;

        public ApplicationExtendedData SelectedApplicationItem
        {
            get { return GetValue<ApplicationExtendedData>(); }
            set
            {
                SetValue(value);

                // A null selection leaves the whitelist flags as they are, but the commands are
                // still re-evaluated below so they disable.
                if (value != null)
                {
                    // An item with no vendor forces the Hash use case and clears the vendor
                    // flag. An item with a vendor leaves WhitelistUsecase as it was.
                    if (string.IsNullOrEmpty(value.Vendor))
                    {
                        WhitelistUsecase = TabPolicy.UseCase.Hash;
                        UseWhitelistAndVendorNotEmpty = false;
                    }
                    else
                    {
                        UseWhitelistAndVendorNotEmpty = true;
                    }
                }

                UnblockCommand.RaiseCanExecuteChanged();
                DenyCommand.RaiseCanExecuteChanged();
            }
        }

        public TabPolicy.UseCase WhitelistUsecase
        {
            // Defaults to Hash until an item or the view sets it.
            get { return GetValue(TabPolicy.UseCase.Hash); }
            set { SetValue(value); }
        }

        
        public BlacklistAction BlacklistAction
        {
            get => _blacklistAction;
            set
            {
                if (value != _blacklistAction)
                {
                    _blacklistAction = value;
                    NotifyPropertyChanged(nameof(BlacklistAction));
                }
            }
        }


        public bool UseWhitelist
        {
            get { return GetValue(true); }
            set
            {
                // SetValue reports whether the value changed; an unchanged value raises no further
                // notifications.
                var changed = SetValue(value);

                if (!changed) return;

                // The combined flag's getter reads UseWhitelist, so its bindings must refresh too.
                NotifyPropertyChanged(nameof(UseWhitelistAndVendorNotEmpty));

                UnblockCommand.RaiseCanExecuteChanged();
                DenyCommand.RaiseCanExecuteChanged();
            }
        }

        public bool UseWhitelistAndVendorNotEmpty
        {
            // With UseWhitelist false this is false whatever was stored; with UseWhitelist true it
            // returns the stored value, which defaults to true.
            get { return UseWhitelist ? GetValue(true) : UseWhitelist; }
            set
            {
                var changed = SetValue(value);

                if (!changed) return;

                UnblockCommand.RaiseCanExecuteChanged();
                DenyCommand.RaiseCanExecuteChanged();
            }
        }

        public bool UseBlacklist
        {
            get { return GetValue(true); }
            set
            {
                var changed = SetValue(value);

                if (!changed) return;

                UnblockCommand.RaiseCanExecuteChanged();
                DenyCommand.RaiseCanExecuteChanged();

                // EditVendorRules is derived from UseBlacklist, so it is notified here.
                NotifyPropertyChanged(nameof(EditVendorRules));
            }
        }

        #endregion

        #region public methods

        public void UpdateView(ReportItem report)
        {
            _report = report;

            // The list is replaced entirely on each call, and an empty result leaves the previous
            // selection in place.
            ApplicationItems = new ObservableCollection<ApplicationExtendedData>(ParseApplicationExtendedData(report.ExtendedData));

            if (ApplicationItems.Count > 0)
            {
                // Selecting the first item runs the setter logic, which sets the vendor-dependent
                // flags for it.
                SelectedApplicationItem = ApplicationItems[0];
            }

            UnblockCommand.RaiseCanExecuteChanged();
            DenyCommand.RaiseCanExecuteChanged();

            // Loads the report's netgroup on its server into the client selector, limited to
            // Windows nodes; the selection it produces feeds SelectedNetgroupIDs.
            _adminService.InvokeAsync(((CSView as ClientSelector)?.DataContext as ClientSelectorViewModel)?.InitTask(new IDParam(report.ServerName, report.NetgroupId), ClientSelectorViewModel.WindowsNodes, null, false), null);
        }

        public List<ApplicationExtendedData> ParseApplicationExtendedData(string xmlData)
        {
            var applications = new List<ApplicationExtendedData>();

            // Without RegexOptions.Singleline the dot does not match a newline, so only items
            // written on one line are found; the lazy quantifier stops each match at the first
            // closing tag.
            var pattern = "<item>.*?</item>";
            var itemRegex = new Regex(pattern);
            var itemMatches = itemRegex.Matches(xmlData);
            // The marker is the literal text <data type="0">, and items that do not contain it are
            // skipped.
            var dataMarker = "<data type=\"" + 0 + "\">";

            foreach (Match match in itemMatches)
            {
                if (match.Value.Contains(dataMarker))
                {
                    // VersionStart and VersionEnd are both read from fileversion, so a parsed item
                    // always starts with an equal range.
                    var application = new ApplicationExtendedData
                    {
                        FileName = Helper.GetPropertyFromXmlString("filename", match.Value),
                        Checksum = Helper.GetPropertyFromXmlString("checksum", match.Value),
                        ProductName = Helper.GetPropertyFromXmlString("productname", match.Value),
                        Copyright = Helper.GetPropertyFromXmlString("copyright", match.Value),
                        VersionStart = Helper.GetPropertyFromXmlString("fileversion", match.Value),
                        VersionEnd = Helper.GetPropertyFromXmlString("fileversion", match.Value),
                        Vendor = Helper.GetPropertyFromXmlString("filevendor", match.Value),
                    };
                    applications.Add(application);
                }
            }
            return applications;
        }

        public bool Validate()
        {
            var result = Validate(nameof(CSView));
            // Raised after validating so the bound client selector re-reads its rule state and
            // shows or clears the warning.
            NotifyPropertyChanged(nameof(CSView));
            return result;
        }

        #endregion

        #region private methods

        private void OnClose(object obj)
        {
            // Closes the dialog with a positive result.
            RaiseCloseRequest(true);
        }

        private void OnUnblock(object obj)
        {
            // Without a selected netgroup nothing is shown or sent.
            if (!Validate())
            {
                return;
            }

            // The properties dialog gets the selected item on load; when it is committed an allow
            // message follows with an empty callback, and when it is cancelled nothing is sent.
            _uiVisualizer.ShowDialogModel<IUsedPropertiesDialogViewModel>(this, new DialogOptions()
            {
                Load = o => (o as UsedPropertiesDialogViewModel).ApplicationItem = SelectedApplicationItem,
                Title = ResHelper<Dalnolio.AntiVirus.Business.Admin.Module.Reports.Resources.Res>.Get("UsedPropertiesDialog.Title"),
                Click = (o, b) =>
                {
                    if (!b.IsCommit())
                    {
                        return true;
                    }

                    SendMessage(false, () => { });
                    return true;
                },
            });

            UnblockCommand.RaiseCanExecuteChanged();
            DenyCommand.RaiseCanExecuteChanged();
        }

        private void OnDeny(object obj)
        {
            if (!Validate())
            {
                return;
            }

            // Captured so the removal targets the item selected when Deny was pressed, even if the
            // selection changes while the message dialog is open.
            var selectedApplicationItem = SelectedApplicationItem;
            // The removal runs only as the send callback, so cancelling the message dialog keeps
            // the item in the list.
            SendMessage(true, () => ApplicationItems.Remove(selectedApplicationItem));
            UnblockCommand.RaiseCanExecuteChanged();
            DenyCommand.RaiseCanExecuteChanged();
        }

        #region ClientMessage

        private void SendMessage(bool deny, Action action)
        {
            // SendMessageTask is an iterator, so none of its body runs until InvokeAsync
            // enumerates it.
            _adminService.InvokeAsync(SendMessageTask(deny, action), null);
        }

        private IEnumerable<System.Threading.Tasks.Task> SendMessageTask(bool deny, Action action)
        {
            // The check runs at enumeration time, against the selection current at that moment.
            if (SelectedApplicationItem == null || SelectedApplicationItem.FileName == null)
            {
                yield break;
            }

            // The text is the current time, a blank line, the localized allow or deny wording, a
            // blank line and the file name, for example a timestamp, then the deny text, then a
            // file name such as setup.exe.
            var msg = deny
                ? System.DateTime.Now.ToString() + "\n\n" + ResHelper<Res>.Get("BlockedApplicationDialog.DenyMessage") + "\n\n" + SelectedApplicationItem.FileName
                : System.DateTime.Now.ToString() + "\n\n" + ResHelper<Res>.Get("BlockedApplicationDialog.AllowMessage") + "\n\n" + SelectedApplicationItem.FileName;

            yield return _uiVisualizer.ShowDialogModel<INewMessageDialogViewModel>(this, new DialogOptions()
            {
                Load = o => (o as NewMessageDialogViewModel)?.Init(SelectedNetgroupIDs, msg, _report.UserName),
                Title = ResHelper<Res>.Get("BlockedApplicationDialog.Message"),
                Click = (o, b) =>
                {
                    // Returning true in both branches lets the dialog close; only a commit sends
                    // anything.
                    if (!b.IsCommit())
                    {
                        return true;
                    }

                    (o as NewMessageDialogViewModel)?.SendMessage(deny ? TabClientmessage.MessageType.Deny : TabClientmessage.MessageType.Allow, () =>
                    {
                        // The callback may be null, in which case sending just completes with no
                        // follow-up.
                        if(action != null)
                        action();
                    }, _report.ID);
                    return true;
                },
            });
        }

        #endregion ClientMessage

        #endregion private methods
    }
}
