/*
 * Backs the dialog that edits a firewall rule's application lists: Init copies the rule's
 * ApplicationNames and ReferenceApplications into two observable collections bound by
 * ApplicationDialog, the add commands open a file selector over the given client and tenant trees
 * and append the picked file, the delete commands remove entries, and UpdateItem writes both lists
 * back to the rule. Init has to run before the add commands and UpdateItem, since they read the
 * trees and the rule stored there. Nothing reaches the rule until UpdateItem is called.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Controls;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Firewall.Dialogs;
using Controls_Res = Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Firewall.ViewModels
{
    /// <summary>
    /// Non-shared creation gives every import a new instance, so its lists start empty.
    /// </summary>
    [Export(typeof(IApplicationDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ApplicationDialogViewModel : ViewModel, IApplicationDialogViewModel
    {
        #region Variables

        private readonly IUIVisualizerService _uiVisualizer;
        private readonly ObservableCollectionEx<string> _applicationItems = new ObservableCollectionEx<string>();
        private readonly ObservableCollectionEx<string> _referenceApplicationItems = new ObservableCollectionEx<string>();
        private FirewallRuleViewModel _item;
        private IEnumerable<ClientTreeItem> _clientTreeItems;
        private IEnumerable<TenantItem> _tenantItems;

        #endregion

        #region Properties

        public Control View { get; private set; }
        public ICommand AddApplicationCommand { get; private set; }
        public ICommand AddReferenceApplicationCommand { get; private set; }
        public ICommand DeleteReferenceApplicationCommand { get; private set; }
        public ICommand DeleteApplicationCommand { get; private set; }

        /// <summary>
        /// -1 means no row is selected; when SetValue reports no change the setter returns early,
        /// so only a real change makes the delete command re-check whether it can run.
        /// </summary>
        public int ApplicationSelectedIndex
        {
            get { return GetValue("ApplicationSelectedIndex", -1); }
            set
            {
                if (!SetValue("ApplicationSelectedIndex", value)) return;
                DeleteApplicationCommand.RaiseCanExecuteChanged();
            }
        }

        public string SelectedReferenceApplication
        {
            get { return GetValue<string>("SelectedReferenceApplication"); }
            set
            {
                if (!SetValue("SelectedReferenceApplication", value)) return;
                DeleteReferenceApplicationCommand.RaiseCanExecuteChanged();
            }
        }

        public ObservableCollection<string> ApplicationItems
        {
            get { return _applicationItems; }
        }

        public ObservableCollection<string> ReferenceApplicationItems
        {
            get { return _referenceApplicationItems; }
        }

        #endregion

        [ImportingConstructor]
        public ApplicationDialogViewModel(IUIVisualizerService uiVisualizer)
        {
            _uiVisualizer = uiVisualizer;

            AddApplicationCommand = new DelegateCommand(OnAddApplication);
            AddReferenceApplicationCommand = new DelegateCommand(OnAddReferenceApplication);

            // Applications are deleted by row index and reference applications by value, so each
            // delete command is enabled by a different selection property.
            DeleteApplicationCommand = new DelegateCommand(OnDeleteApplication,
                o => ApplicationSelectedIndex >= 0);
            DeleteReferenceApplicationCommand = new DelegateCommand(OnDeleteReferenceApplication,
                o => !string.IsNullOrEmpty(SelectedReferenceApplication));

            // The view is created once here with this instance as its DataContext, so its bindings
            // reach the collections and commands above.
            View = new ApplicationDialog();
            View.DataContext = this;
        }

        public void Init(FirewallRuleViewModel item, IEnumerable<ClientTreeItem> clientTreeItems, IEnumerable<TenantItem> tenantItems)
        {
            _item = item;
            _clientTreeItems = clientTreeItems;
            _tenantItems = tenantItems;

            // AddRange appends to the collections rather than replacing them; a null item or a
            // null list leaves the matching collection as it is.
            if (item?.ApplicationNames != null)
                _applicationItems.AddRange(item.ApplicationNames);

            if (item?.ReferenceApplications != null)
                _referenceApplicationItems.AddRange(item.ReferenceApplications);
        }

        private void OnAddApplication(object obj)
        {
            // The Init callback casts the dialog model to FileFolderSelectorDialogViewModel and
            // limits the selector to files from the client and tenant trees given to Init.
            _uiVisualizer.ShowDialogModel<IFileFolderSelectorDialogViewModel>(this, new DialogOptions
            {
                Title = ResHelper<Controls_Res>.Get("ExcludePathsDialog.lblDlgTitelSeartchApplication"),
                Init = (o => (o as FileFolderSelectorDialogViewModel).Init(ClientItemSelectorType.File, _clientTreeItems, _tenantItems, true)),
                Click = (o, b) =>
                {
                    // A non-commit button returns true and adds nothing; on commit an invalid
                    // selection returns false, otherwise the selected file name is appended.
                    if (!b.IsCommit()) return true;

                    var result = o as FileFolderSelectorDialogViewModel;
                    if (!result.IsValid) return false;

                    _applicationItems.Add(result.SelectedFileName);
                    return true;
                }
            });
        }

        private void OnAddReferenceApplication(object obj)
        {
            _uiVisualizer.ShowDialogModel<IFileFolderSelectorDialogViewModel>(this, new DialogOptions
            {
                Title = ResHelper<Controls_Res>.Get("ExcludePathsDialog.lblDlgTitelSeartchApplication"),
                Init = (o => (o as FileFolderSelectorDialogViewModel).Init(ClientItemSelectorType.File, _clientTreeItems, _tenantItems, true)),
                Click = (o, b) =>
                {
                    if (!b.IsCommit()) return true;

                    var result = o as FileFolderSelectorDialogViewModel;
                    if (!result.IsValid) return false;

                    _referenceApplicationItems.Add(result.SelectedFileName);
                    return true;
                }
            });
        }

        private void OnDeleteApplication(object obj)
        {
            // The index check repeats the command's CanExecute test, so a direct call with nothing
            // selected does nothing.
            if (ApplicationSelectedIndex >= 0)
                _applicationItems.RemoveAt(ApplicationSelectedIndex);
        }

        private void OnDeleteReferenceApplication(object obj)
        {
            // Remove deletes only the first entry equal to the selected text, so with "a.exe"
            // listed twice, one copy stays.
            _referenceApplicationItems.Remove(SelectedReferenceApplication);
        }

        public void UpdateItem()
        {
            // ToList hands the rule new lists, so later edits in the dialog collections do not
            // change the rule until UpdateItem runs again.
            _item.ApplicationNames = _applicationItems.ToList();
            _item.ReferenceApplications = _referenceApplicationItems.ToList();
        }
    }
}
