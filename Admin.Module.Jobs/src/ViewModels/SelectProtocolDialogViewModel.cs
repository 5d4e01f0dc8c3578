/*
 * Backs a dialog that lists job protocols, either scan-job logs or backup items depending on which
 * Init overload ran. Init sets the mode, the write permission from the server settings, and the
 * Protocols list. Selection from the view flows through SelectionChangedCommand into
 * SelectedProtocols, after which the availability of each command is re-evaluated. Open shows a
 * protocol's text in a separate text dialog, Save writes a scan-job log to a file the user picks,
 * and Delete removes scan-job logs on the server and then from the list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Module.Jobs.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Module.Jobs.Resources;

using Dalnolio.AntiVirus.Business.Admin.Controls.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.TriggerActions;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

using Telerik.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Jobs.ViewModels
{
    /// <summary>
    /// Chooses how a selected protocol is decoded for display and whether deleting is allowed.
    /// </summary>
    public enum ProtocolMode { ScanJob, Backup };

    /// <summary>
    /// NonShared gives each import its own instance and view.
    /// </summary>
    [Export(typeof(ISelectProtocolDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class SelectProtocolDialogViewModel : ViewDialogModelBase, ISelectProtocolDialogViewModel
    {

        private readonly IAdminServiceProvider _adminService;

        private readonly IUIVisualizerService _uiVisualizer;
        private readonly IAdminServiceSettings _serviceSettings;
        #region Implementation of ISelectProtocolDialogViewModel

        public Control View
        {
            get;
            private set;
        }

        /// <summary>
        /// Replaced as a whole by RefreshSelection; its count drives whether the Open, Save and
        /// Delete commands can run.
        /// </summary>
        public ObservableCollectionEx<IJobDetailItem> SelectedProtocols
        {
            get;
        } = new ObservableCollectionEx<IJobDetailItem>();

        private ObservableCollectionEx<IJobDetailItem> _protocols;

        /// <summary>
        /// Stays at ScanJob, the enum's default, until an Init overload sets it.
        /// </summary>
        private ProtocolMode _mode;

        /// <summary>
        /// A change notification is raised only when a different list instance is assigned.
        /// </summary>
        public ObservableCollectionEx<IJobDetailItem> Protocols
        {
            get { return _protocols; }
            set
            {
                if (value != _protocols)
                {
                    _protocols = value;
                    NotifyPropertyChanged("Protocols");
                }
            }
        }

        /// <summary>
        /// Set from the server's settings in Init; Delete is available only while it is true.
        /// </summary>
        public bool IsWriteMode
        {
            get { return GetValue<bool>("IsWriteMode", false); }
            set { SetValue<bool>("IsWriteMode", value); }
        }
        public ICommand OpenProtocolCommand
        {
            get;
            private set;
        }

        public ICommand SaveProtocolCommand
        {
            get;
            private set;
        }

        public ICommand DeleteProtocolCommand
        {
            get;
            private set;
        }

        public ICommand CloseDialogCommand
        {
            get;
            private set;
        }
        public ICommand SelectionChangedCommand
        {
            get;
            private set;
        }

        #endregion Implementation of ISelectProtocolDialogViewModel

        #region Ctor

        [ImportingConstructor]
        public SelectProtocolDialogViewModel(IAdminServiceProvider adminService, IUIVisualizerService uiVisualizer, IAdminServiceSettings serviceSettings)
        {
            _adminService = adminService;
            _uiVisualizer = uiVisualizer;
            _serviceSettings = serviceSettings;
            // Open and Save need exactly one selected item, so selecting two disables both.
            OpenProtocolCommand = new DelegateCommand(OnOpenProtocol, o => SelectedProtocols.Count == 1);
            SaveProtocolCommand = new DelegateCommand(OnSaveProtocol, o => SelectedProtocols.Count == 1);


            // Backup items can never be deleted here, because Delete also requires ScanJob mode.
            DeleteProtocolCommand = new DelegateCommand(OnDeleteProtocol,
                                                        o => IsWriteMode && SelectedProtocols.Count > 0 && _mode == ProtocolMode.ScanJob);
            SelectionChangedCommand = new DelegateCommand(RefreshSelection);
            CloseDialogCommand = new DelegateCommand(OnCloseDialog);
            View = new SelectProtocolDialog { DataContext = this };
        }

        private void OnCloseDialog(object obj)
        {
            RaiseCloseRequest(true);
        }
        #endregion Ctor

        #region Implementation
        /// <summary>
        /// The write flag and mode feed Delete's CanExecute predicate, so that command is
        /// re-queried after they change.
        /// </summary>
        public void Init(List<ScanJobLogItem> protocols, string server)
        {
            IsWriteMode = _serviceSettings.Server[server].IsWriteMode;
            Protocols = new ObservableCollectionEx<IJobDetailItem>(protocols);
            _mode = ProtocolMode.ScanJob;

            ((DelegateCommand)DeleteProtocolCommand).RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Switching to Backup mode keeps Delete disabled whatever the selection.
        /// </summary>
        public void Init(List<BackupItem> protocols, string server)
        {
            IsWriteMode = _serviceSettings.Server[server].IsWriteMode;
            Protocols = new ObservableCollectionEx<IJobDetailItem>(protocols);
            _mode = ProtocolMode.Backup;

            ((DelegateCommand)DeleteProtocolCommand).RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Only a ScanJobLogItem is saved; when a backup item is selected, nothing happens.
        /// </summary>
        private void OnSaveProtocol(object a)
        {
            var item = SelectedProtocols.FirstOrDefault();
            var logItem = item as ScanJobLogItem;

            if (logItem != null)
            {
                _uiVisualizer.ShowSaveFileDialog(
                    this,
                    new FileDialogOptions { Title = ResHelper<Controls.Resources.Res>.Get("Common.Save"), DefaultExt = ".txt", Filter = ResHelper<Res>.Get("SelectProtocollDialog.strFileType") + "(.txt)|*.txt" },
                    (stream, file, error) =>
                    {
                        try
                        {
                            // A null stream means no file was opened, so nothing is written; any
                            // error text from the dialog is still shown below.
                            if (stream != null)
                            {
                                // The content is written as UTF-8. Disposing the writer also
                                // closes the stream supplied by the dialog.
                                using (var writer = new StreamWriter(stream, Encoding.UTF8))
                                {
                                    writer.Write(logItem.Content);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // A write failure overwrites the callback's error text, so the single
                            // check below reports both dialog errors and write errors.
                            error = ex.Message;
                        }
                        if (!string.IsNullOrEmpty(error))
                        {
                            _uiVisualizer.ShowError(error);
                        }
                    });
            }
        }

        /// <summary>
        /// A MapEventArgs whose source lies inside a ScrollBar is ignored, so a double click on the
        /// scrollbar does not open a protocol. Other arguments go straight on to opening.
        /// </summary>
        private void OnOpenProtocol(object obj)
        {
            var e = obj as MapEventArgs;
            if (e != null)
            {
                var element = e.OriginalSource as FrameworkElement;
                if (element != null && element.ParentOfType<ScrollBar>() != null)
                {
                    // clicked on scrollbar
                    return;
                }
            }

            if (_mode == ProtocolMode.ScanJob)
            {
                // First relies on CanExecute having ensured exactly one selected item.
                var scanJobLogItem = SelectedProtocols.First() as ScanJobLogItem;
                if (scanJobLogItem != null)
                {
                    ShowProtocol(scanJobLogItem.Content);
                }
            }
            else
            {
                var protocolStr = SelectedProtocols.First() as BackupItem;
                if (protocolStr != null )
                {
                    // A backup Summary is Base64 text that holds UTF-16 (Encoding.Unicode) bytes,
                    // which are decoded back to a string here.
                    var arr = Convert.FromBase64String(protocolStr.Summary);
                    ShowProtocol(Encoding.Unicode.GetString(arr, 0, arr.Length));
                }
            }
        }

        /// <summary>
        /// Opens the text dialog modelled by IShowTextContentDialogViewModel. The Init callback
        /// passes the text only if the created model implements that interface.
        /// </summary>
        private void ShowProtocol(string str)
        {
            var dialogParams = new ShowTextContentDialogViewModelParams()
            {
                Text = str
            };

            _uiVisualizer.ShowDialogModel<IShowTextContentDialogViewModel>(this, new DialogOptions
            {
                Buttons = new DialogButton[1], //empty buttons
                Init = (m) =>
                {
                    var vm = m as IShowTextContentDialogViewModel;
                    if (vm != null)
                    {
                        vm.Init(dialogParams);
                    }
                },
                Title = ResHelper<Res>.Get("DefaultView.Protocol"),
            });
        }

        private void OnDeleteProtocol(object o)
        {
            // The selection is copied first, so later changes to the selection cannot alter which
            // items are removed from Protocols once the server call completes.
            var toDelete = SelectedProtocols.ToList();
            _adminService.InvokeAsync(service => service.BeginDeleteScanJobLogs, service => service.EndDeleteScanJobLogs,
                new IDsParam( toDelete.Cast<ScanJobLogItem>().Select( p => p.IDParam)), () => Protocols.RemoveRange(toDelete));
        }

        #region Internal Methods

        /// <summary>
        /// Even when the argument is not a MapSelectorEventArgs and the selection is unchanged, all
        /// three commands are re-queried.
        /// </summary>
        internal void RefreshSelection(object obj)
        {
            var selectionArgs = obj as MapSelectorEventArgs;
            if (selectionArgs != null)
            {
                SelectedProtocols.ReplaceRange(selectionArgs.SelectedItems.Cast<IJobDetailItem>());
            }

            OpenProtocolCommand.RaiseCanExecuteChanged();
            DeleteProtocolCommand.RaiseCanExecuteChanged();
            SaveProtocolCommand.RaiseCanExecuteChanged();
        }

        #endregion

        #endregion
    }
}
