/*
 * View model for a dialog that lists executed-report history items and lets the user open one as
 * an HTML preview or delete several through the admin service. The constructor wires the commands
 * and builds the view with this instance as its DataContext. Init must then be called to fill the
 * list and read the server's write mode. Grid selection changes reach RefreshSelection through
 * SelectionChangedCommand, which copies the selected items and re-evaluates when the open and
 * delete commands may run. Opening and deleting both call the service asynchronously and update
 * the UI in the callbacks.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Telerik.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.TriggerActions;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.ReportManager.Resources;
using DelegateCommand = Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition.DelegateCommand;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ReportManager.ViewModels
{
    [Export(typeof(ISelectReportHistoryItemDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class SelectReportHistoryItemDialogViewModel : ViewDialogModelBase, ISelectReportHistoryItemDialogViewModel
    {
        #region Properties
        /// <summary>
        /// Rows shown in the dialog: replaced wholesale by Init and reduced only after the server
        /// confirms a delete.
        /// </summary>
        private ObservableCollectionEx<ReportHistoryItem> _protocols = new ObservableCollectionEx<ReportHistoryItem>();

        public ObservableCollectionEx<ReportHistoryItem> Protocols { get { return _protocols; } }

        //Get selected protocols from grid
        private readonly ObservableCollectionEx<ReportHistoryItem> _selectedProtocols = new ObservableCollectionEx<ReportHistoryItem>();
        public ObservableCollectionEx<ReportHistoryItem> SelectedProtocols { get { return _selectedProtocols; } }

        /// <summary>
        /// Gates DeleteProtocolCommand; copied from the per-server settings in Init.
        /// </summary>
        public bool IsWriteMode
        {
            get { return GetValue<bool>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// True while an executed report is being fetched.
        /// </summary>
        public bool IsBusy
        {
            get { return GetValue<bool>(); }
            set { SetValue(value); }
        }
        #endregion

        #region Commands

        public ICommand OpenProtocolCommand { get; private set; }
        public ICommand DeleteProtocolCommand { get; private set; }
        public ICommand CloseDialogCommand { get; private set; }
        public ICommand SelectionChangedCommand { get; private set; }

        #endregion

        #region Constructors

        [ImportingConstructor]
        public SelectReportHistoryItemDialogViewModel(IAdminServiceProvider adminService, IUIVisualizerService uiVisualizer, IAdminServiceSettings serviceSettings)
        {
            _adminService = adminService;
            _uiVisualizer = uiVisualizer;
            _serviceSettings = serviceSettings;

            // Opening needs exactly one selected row because InvokeAsyncOpenProtocol only takes
            // the first; deleting needs write mode and at least one row.
            OpenProtocolCommand = new DelegateCommand(OnOpenProtocol, o => SelectedProtocols.Count == 1);
            DeleteProtocolCommand = new DelegateCommand(OnDeleteProtocol, o => IsWriteMode && SelectedProtocols.Count > 0);
            SelectionChangedCommand = new DelegateCommand(RefreshSelection);
            CloseDialogCommand = new DelegateCommand(OnCloseDialog);

            // The view is created here and bound to this instance, so callers only need to call
            // Init before showing it.
            View = new Dialogs.SelectReportHistoryItemDialog();
            View.DataContext = this;
        }
        #endregion

        #region Method
        private void OnCloseDialog(object obj)
        {
            RaiseCloseRequest(true);
        }

        /// <summary>
        /// The server name must be a key of the Server settings; the previous list is discarded,
        /// not merged.
        /// </summary>
        public void Init(IEnumerable<ReportHistoryItem> items, string server)
        {
            Protocols.ReplaceRange(items);
            IsWriteMode = _serviceSettings.Server[server].IsWriteMode;
        }

        private void OnOpenProtocol(object obj)
        {
            // For grid events, a click that lands inside a scrollbar is ignored so that dragging
            // the scrollbar does not open a report; any other argument, such as null from a
            // button, opens directly.
            var arg = obj as MapEventArgs;
            if (arg != null)
            {
                var rsource = arg.OriginalSource as FrameworkElement;
                if (rsource == null || rsource.ParentOfType<ScrollBar>() != null)
                {
                    return;
                }
            }

            InvokeAsyncOpenProtocol();
        }

        private void InvokeAsyncOpenProtocol()
        {
            IsBusy = true;

            // First() throws on an empty selection; the command's CanExecute guarantees exactly
            // one item here.
            var history = SelectedProtocols.First();
            // The report is fetched by the item's IDParam, and the returned string is passed to
            // the preview dialog's Init; the title is filled with the item's date.
            _adminService.InvokeAsync<IDParam, string>(f => f.BeginGetExecutedReport, f => f.EndGetExecutedReport, history.IDParam,
                a =>
                {
                    _uiVisualizer.ShowDialogModel<IHtmlPreviewDialogViewModel>(this, new DialogOptions
                    {
                        AllowResize = true,
                        Buttons = new[] { DialogButton.OK },
                        Init = m => (m as IHtmlPreviewDialogViewModel)?.Init(a),
                        Title = string.Format(Res.Get("DefaultView.ExecutedReport"), history.Date)
                    });

                    // Only reset inside this callback, so IsBusy stays true if the callback never
                    // runs.
                    IsBusy = false;
                });
        }

        private void OnDeleteProtocol(object o)
        {
            // Snapshot the selection so that selection changes made while the request is pending
            // do not change what gets removed locally.
            var toDelete = SelectedProtocols.ToList();
            _adminService.InvokeAsync(f => f.BeginDeleteReportHistoryItems, f => f.EndDeleteReportHistoryItems,
                new IDsParam(toDelete.Select(p=>p.IDParam)),
                () =>
                {
                    // The local list changes only after the server call completes, keeping it in
                    // step with the stored history.
                    Protocols.RemoveRange(toDelete);
                });
        }
        #endregion

        internal void RefreshSelection(object obj)
        {
            // Any other argument skips copying the selection but still refreshes both commands'
            // availability.
            if (obj is MapSelectorEventArgs)
            {
                var e = obj as MapSelectorEventArgs;
                SelectedProtocols.ReplaceRange(e.SelectedItems.Cast<ReportHistoryItem>());
            }

            ((DelegateCommand)OpenProtocolCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)DeleteProtocolCommand).RaiseCanExecuteChanged();
        }

        #region Fields
        private readonly IAdminServiceProvider _adminService;
        private readonly IUIVisualizerService _uiVisualizer;
        private readonly IAdminServiceSettings _serviceSettings;

        public Control View { get; private set; }
        #endregion
    }
}
