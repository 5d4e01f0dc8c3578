/*
 * Backs a dialog for picking Exchange mailbox folders. UpdateView or RefreshFolderList sets
 * IsBusy, clears the folder list and hands the RefreshFolderListTask sequence to the admin
 * service, whose completion callback resets IsBusy. When the mailbox results arrive, the task
 * either shows an information message or fills FolderItems on the UI context, checking and
 * disabling folders already listed in _usedFolderItems. The view reports its selection through
 * SelectionChangedCommand into _selectedItems, and CheckedCommand then sets InUse on every
 * selected item at once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Input;

using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Exchange;
using Dalnolio.AntiVirus.Business.Admin.Module.Jobs.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Module.Jobs.Resources;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.TriggerActions;
using System.Collections.ObjectModel;
using BrowseClientResultError = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node.BrowseClientResultError;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Jobs.ViewModels
{
    /// <summary>
    /// NonShared gives each import its own instance, and with it its own dialog view.
    /// </summary>
    [Export(typeof(ISelectExchangeFoldersDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class SelectExchangeFoldersDialogViewModel : ValidationViewModel, ISelectExchangeFoldersDialogViewModel
    {
        private readonly IUIVisualizerService _uiVisualizer;
        private readonly IAdminServiceProvider _adminService;
        #region Public Properties
        /// <summary>
        /// Created once in the constructor with this instance as its DataContext.
        /// </summary>
        public System.Windows.Controls.Control View
        {
            get;
            private set;
        }

        public ICommand CheckedCommand
        {
            get;
            private set;
        }

        public ICommand SelectionChangedCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// True from the start of RefreshFolderList until the admin service runs its completion
        /// callback.
        /// </summary>
        public bool IsBusy
        {
            get { return GetValue<bool>("IsBusy", false); }
            set { SetValue<bool>("IsBusy", value); }
        }

        /// <summary>
        /// RefreshFolderList clears and fills whichever list the field holds when it runs.
        /// </summary>
        public ObservableCollection<ExchangeFolderItemViewModel> FolderItems
        {
            get { return _folderItems; }

            set { _folderItems = value; }
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// Mirrors the view's current selection and is replaced as a whole on each selection event;
        /// CheckedCommand acts only on these items.
        /// </summary>
        private readonly ObservableCollectionEx<ExchangeFolderItemViewModel> _selectedItems = new ObservableCollectionEx<ExchangeFolderItemViewModel>();
        private readonly IUISyncContext _uiSync;
        /// <summary>
        /// Folders that are already taken, matched against fetched folders by the Folder string
        /// alone; UpdateView replaces it only when a non-null list is given.
        /// </summary>
        private ObservableCollection<ExchangeFolderItemViewModel> _usedFolderItems = new ObservableCollection<ExchangeFolderItemViewModel>();
        private ObservableCollection<ExchangeFolderItemViewModel> _folderItems = new ObservableCollection<ExchangeFolderItemViewModel>();
        #endregion

        #region Dependency Injection
        [ImportingConstructor]
        public SelectExchangeFoldersDialogViewModel(IUIVisualizerService uiVisualizer, IAdminServiceProvider adminService, IUISyncContext uiSync)
        {
            _uiVisualizer = uiVisualizer;
            _adminService = adminService;
            _uiSync = uiSync;
            CheckedCommand = new DelegateCommand(OnChecked);
            SelectionChangedCommand = new DelegateCommand(OnSelectionChanged);
            View = new SelectExchangeFoldersDialog { DataContext = this };
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Arguments of any other type are ignored, so the previous selection stays in effect.
        /// </summary>
        private void OnSelectionChanged(object obj)
        {
            if (obj is MapSelectorEventArgs)
            {
                _selectedItems.ReplaceRange((obj as MapSelectorEventArgs).SelectedItems.Cast<ExchangeFolderItemViewModel>());
            }
        }

        /// <summary>
        /// Anything except a boxed false counts as checked: true, null or a non-bool argument give
        /// true, and only false gives false.
        /// </summary>
        private void OnChecked(object obj)
        {
            var value = (obj as bool?) != false;
            if (_selectedItems != null)
            {
                foreach (var item in _selectedItems)
                {
                    item.InUse = value;
                }
            }
        }

        /// <summary>
        /// Each null argument leaves its part of the state alone. The used-folder list is read only
        /// when the mailbox results arrive, not when the refresh starts.
        /// </summary>
        public void UpdateView(IDsParam iDsParam, ObservableCollection<ExchangeFolderItemViewModel> usedFolderItems)
        {
            if (iDsParam != null)
            {
                RefreshFolderList(iDsParam);
            }

            if (usedFolderItems != null)
            {
                _usedFolderItems = usedFolderItems;
            }
        }


        /// <summary>
        /// The list is cleared synchronously so old folders disappear at once, before the
        /// asynchronous fetch returns.
        /// </summary>
        public void RefreshFolderList(IDsParam netgroupIds)
        {
            IsBusy = true;
            _folderItems.Clear();

            _adminService.InvokeAsync(RefreshFolderListTask(netgroupIds), () => IsBusy = false);
        }

        /// <summary>
        /// As an iterator, the body runs step by step as the admin service consumes the yielded
        /// tasks. Code after the first yield therefore sees the result that was assigned by the r
        /// =&gt; result = r callback.
        /// </summary>
        private IEnumerable<System.Threading.Tasks.Task> RefreshFolderListTask(IDsParam idsParam)
        {
            List<GetExchangeMailboxResult> result = null;
            yield return _adminService.InvokeAsync<IDsParam, List<GetExchangeMailboxResult>>( service => service.BeginGetExchangeMailboxes, service => service.EndGetExchangeMailboxes, idsParam, r => result = r);

            // A single result that reports BrowseServerMachine means the target could not be
            // resolved to a single server, so the list is emptied and the user is told instead of
            // being shown folders.
            if (result.Count == 1 && result.First().Error == BrowseClientResultError.BrowseServerMachine)
            {
                yield return _uiSync.Execute(() => _folderItems.Clear());
                yield return _uiVisualizer.ShowInformation(ResHelper<Res>.Get("SelectExchangeFoldersDialog.ServerNotClearlyIdentifiable"));
            }
            else if (result.Count < 1 || result.All(r => r.Items == null || r.Items.Count < 1))
            {
                yield return _uiVisualizer.ShowInformation(ResHelper<Res>.Get("SelectExchangeFoldersDialog.ErrorNoMailBoxes"));
            }
            else
            {
                // The collection is bound to the view, so it is changed on the UI context.
                yield return _uiSync.Execute(() =>
                {
                    foreach (GetExchangeMailboxResult r in result)
                    {
                        // A result with null Items adds nothing but is still processed.
                        foreach (string item in r.Items ?? Enumerable.Empty<string>())
                        {
                            _folderItems.Add(new ExchangeFolderItemViewModel { Folder = item, InUse = false , MachineName = r.MachineName });
                        }
                        // This loop sits inside the per-result loop, so after each result it
                        // rescans every folder added so far. Because matching uses only Folder,
                        // the same folder name on different machines is disabled on all of them.
                        foreach (ExchangeFolderItemViewModel usedFolderItem in _usedFolderItems)
                        {
                            var item = _folderItems.Where(i => i.Folder == usedFolderItem.Folder);

                            foreach (ExchangeFolderItemViewModel i in item)
                            {
                                i.IsEnabled = false;
                                i.InUse = true;
                            }
                        }
                    }
                });
            }
        }
        #endregion
    }
}
