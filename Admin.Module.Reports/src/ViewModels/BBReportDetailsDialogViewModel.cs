/*
 * Backs a dialog that lists entries parsed from a report's extended data and lets the user add one
 * of them to the behaviour whitelist. UpdateView stores the report, turns each item element into
 * an entry carrying the report's file name, and selects the first entry. The whitelist command is
 * enabled only when the selected entry has a non-empty hash. It sends an insert request with the
 * report's server and ID, and once that succeeds it sends an audit record, removes the entry and
 * asks the dialog to close when none remain. UpdateView must run first, because the insert is
 * skipped while no report is stored.
 */
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Input;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.ViewModels
{
    /// <summary>
    /// NonShared means each import gets a fresh instance, so each dialog keeps its own report,
    /// entries and selection.
    /// </summary>
    [Export(typeof(IBBReportDetailsDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class BBReportDetailsDialogViewModel : ViewDialogModelBase, IBBReportDetailsDialogViewModel
    {
        private readonly IAdminServiceProvider _adminService;
        private ReportItem _report;
        private ClientTreeSelectEventParam _currentTreeItem;

        public Control View { get; private set; }

        public ICommand AddToBBWhitelistCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }

        public ObservableCollection<BBReportExtendedData> Items
        {
            get { return GetValue<ObservableCollection<BBReportExtendedData>>(nameof(Items), null); }
            set { SetValue(nameof(Items), value); }
        }

        public BBReportExtendedData SelectedItem
        {
            get { return GetValue<BBReportExtendedData>(nameof(SelectedItem), null); }
            set
            {
                // Raising CanExecuteChanged here makes the whitelist button re-run the hash check
                // from the constructor each time the selection moves, including when it is
                // cleared.
                SetValue(nameof(SelectedItem), value);
                ((DelegateCommand)AddToBBWhitelistCommand).RaiseCanExecuteChanged();
            }
        }

        [ImportingConstructor]
        public BBReportDetailsDialogViewModel(IAdminServiceProvider adminService)
        {
            _adminService = adminService;
            // An entry whose hash element is empty can still be selected but cannot be
            // whitelisted.
            AddToBBWhitelistCommand = new DelegateCommand(OnAddToBBWhitelist, o => SelectedItem != null && !string.IsNullOrEmpty(SelectedItem.Hash));
            CancelCommand = new DelegateCommand(OnCancel);

            View = new BBReportDetailsDialog();
            View.DataContext = this;
        }

        private void OnAddToBBWhitelist(object o)
        {
            if (_report != null)
            {
                var selectedItem = SelectedItem;
                var insertParam = new InsertBehaviourWhitelistItemParam()
                {
                    ApplicationName = selectedItem.FileName,
                    Hash = selectedItem.Hash,
                    ServerNames = new System.Collections.Generic.List<string>() { _report.ServerName },
                    ReportId = _report.ID
                };

                // The success callback uses the item that was selected when the command was
                // invoked.
                _adminService.InvokeAsync(p => p.BeginInsertBehaviourWhitelistItem, p => p.EndInsertBehaviourWhitelistItem, insertParam, () =>
                {
                    // The audit record is built only after the insert succeeds, so a failed insert
                    // leaves no audit entry.
                    var auditingData = new AuditingData(Server.Infrastructure.Contracts.Log.AuditingDataType.WhitelistBBItemAdded, "TreeNodeAllMms", Server.Infrastructure.Models.TabNetgroup.NetgroupType.BbAllMms);
                    auditingData.Server = _report.ServerName;
                    auditingData.Data.Add("1", selectedItem.FileName);

                    // No completion callback is given, so removing the entry below does not wait
                    // for the audit call.
                    _adminService.InvokeAsync(p => p.BeginPutAuditingIntoServerLog, p => p.EndPutAuditingIntoServerLog, auditingData, null);

                    // Removing the entry before counting means whitelisting the last entry closes
                    // the dialog, and clearing the selection afterwards disables the command.
                    Items.Remove(selectedItem);
                    if (Items.Count == 0)
                    {
                        RaiseCloseRequest(true);
                    }
                    SelectedItem = null;
                });
            }
        }

        public void UpdateView(ReportItem report, ClientTreeSelectEventParam currentTreeItem = null)
        {
            _report = report;
            _currentTreeItem = currentTreeItem;

            Items = new ObservableCollection<BBReportExtendedData>(ParseBBReportExtendedData(report.ExtendedData, report.FileName));
            SelectedItem = Items.FirstOrDefault();
        }

        public static System.Collections.Generic.List<BBReportExtendedData> ParseBBReportExtendedData(string xmlData, string filename)
        {
            var result = new System.Collections.Generic.List<BBReportExtendedData>();

            // Without the Singleline option '.' does not match a newline, so an item that spans
            // lines is not matched; the lazy '.*?' ends each match at the first closing tag, so
            // "<item>a</item><item>b</item>" gives two entries.
            var itemRegex = new Regex("<item>.*?</item>");
            var matches = itemRegex.Matches(xmlData);
            foreach (Match m in matches)
            {
                var itemData = new BBReportExtendedData();
                itemData.Hash = Helper.GetPropertyFromXmlString("hash", m.Value);
                // Literal "<NL>" markers in the item text become real line breaks for display.
                itemData.ProcessInfo = Helper.GetPropertyFromXmlString("processinfo", m.Value).Replace("<NL>", "\n");
                itemData.Actions = Helper.GetPropertyFromXmlString("actions", m.Value).Replace("<NL>", "\n");
                // Every entry takes the report's file name rather than a value from its own item.
                itemData.FileName = filename;

                result.Add(itemData);
            }

            return result;
        }

        private void OnCancel(object obj)
        {
            // Cancel closes with the same result, true, that is used after the last entry is
            // whitelisted.
            RaiseCloseRequest(true);
        }
    }
}
