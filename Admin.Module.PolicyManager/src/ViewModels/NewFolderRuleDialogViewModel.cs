/*
 * Lets the user edit a folder-based application control rule through bindable wrappers around
 * Model's description, path and subfolder flag. Getters return defaults while Model is null, and
 * setters then do nothing. A folder can be picked on a client through the selector dialog, and a
 * trailing backslash can be trimmed from the path. Each change raises notifications for the
 * wrappers that depend on it, including the derived IsUNCPath flag.
 */
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.Resources;
using System;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using ControlsRes = Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res;

namespace Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.ViewModels
{
    [Export(typeof(INewFolderRuleDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public sealed class NewFolderRuleDialogViewModel : ViewModel, INewFolderRuleDialogViewModel
    {
        /// <summary>
        /// Supplied by Init; OnSelectFolder reads its Windows clients and tenants when configuring
        /// the selector.
        /// </summary>
        private ClientTreeSelectEventParam _currentTreeItem;

        public Control View { get; private set; }
        public DelegateCommand SelectFolderCommand { get; private set; }
        public DelegateCommand TrimCommand { get; }
        public ApplicationControlRuleItemViewModel Model { get; private set; }

        /// <summary>
        /// Notifies only when the text really changes, so the binding is not refreshed for an
        /// identical value.
        /// </summary>
        public string Description
        {
            get { return Model != null ? Model.Description : String.Empty; }
            set
            {
                if (Model != null && value != Model.Description)
                {
                    Model.Description = value;
                    NotifyPropertyChanged(nameof(Description));
                }
            }
        }

        /// <summary>
        /// Derived from ApplicationPath: "\\server\share" gives true, while "C:\Temp" gives false.
        /// </summary>
        public bool IsUNCPath
        {
            get
            {
                return ApplicationPath.StartsWithI("\\");
            }
        }

        /// <summary>
        /// Marks the path as required, with the message taken from the resources under the given
        /// key.
        /// </summary>
        [LocalizableRequired(typeof (Res), "Common.FieldMayNotBeEmpty")]
        public string ApplicationPath
        {
            get { return Model != null ? Model.ApplicationPath : String.Empty; }
            // Has no equality check, so every assignment notifies; IsUNCPath is included because
            // it depends on the path.
            set
            {
                if (Model != null)
                {
                    Model.ApplicationPath = value;
                    NotifyPropertyChanged(nameof(ApplicationPath), nameof(IsUNCPath));
                }
            }
        }

        public bool ApplicationSubPath
        {
            get { return Model != null && Model.ApplicationSubPath; }
            set
            {
                if (Model != null && value != Model.ApplicationSubPath)
                {
                    Model.ApplicationSubPath = value;
                    NotifyPropertyChanged(nameof(ApplicationSubPath));
                }
            }
        }

        /// <summary>
        /// Replaces the edited rule and raises change for every wrapper, because the view may
        /// already be bound to the previous Model's values.
        /// </summary>
        public void Init(ApplicationControlRuleItemViewModel model, ClientTreeSelectEventParam p)
        {
            _currentTreeItem = p;
            Model = model;
            NotifyPropertyChanged(
                nameof(ApplicationSubPath),
                nameof(ApplicationPath),
                nameof(Description),
                nameof(IsUNCPath));
        }

        [ImportingConstructor]
        public NewFolderRuleDialogViewModel(IUIVisualizerService uiVisualizer)
        {
            SelectFolderCommand = new DelegateCommand(OnSelectFolder);
            // Trimming has its own command, so the user can strip a trailing backslash on demand.
            TrimCommand = new DelegateCommand(TrimApplicationPath);
            _uiVisualizer = uiVisualizer;
            View = new NewFolderRuleDialog();
            View.DataContext = this;
        }

        /// <summary>
        /// Goes through the ApplicationPath setter so notifications fire. For example, "C:\Temp\"
        /// becomes "C:\Temp", and a null path becomes empty.
        /// </summary>
        private void TrimApplicationPath(object obj)
        {
            var buff = ApplicationPath;
            ApplicationPath = buff
                ?.TrimEnd("\\", StringComparison.CurrentCulture) ?? String.Empty;
        }

        private readonly IUIVisualizerService _uiVisualizer;

        private void OnSelectFolder(object obj)
        {
            _uiVisualizer.ShowDialogModel<IFileFolderSelectorDialogViewModel>(
                this, new DialogOptions
                {
                    Title = ResHelper<ControlsRes>.Get("ExcludePathsDialog.SearchFolder"),
                    Init = o =>
                    {
                        var selector = o as FileFolderSelectorDialogViewModel;
                        selector.Init(
                            ClientItemSelectorType.Folder, _currentTreeItem.SelectedWindowsClients,
                            _currentTreeItem.ReadTenants(), true);
                    },
                    Click = (o, b) =>
                    {
                        // Any non-commit button closes the selector without touching the path.
                        if (!b.IsCommit())
                            return true;

                        var selector = o as FileFolderSelectorDialogViewModel;

                        var isValid = selector.IsValid;
                        if (isValid)
                        {
                            // Model is written directly, bypassing the setter, so the
                            // notifications are raised here by hand.
                            Model.ApplicationPath = selector.SelectedFileName;
                            NotifyPropertyChanged(nameof(ApplicationSubPath), nameof(ApplicationPath), nameof(Description), nameof(IsUNCPath));
                        }
                        // For a commit, the return value is the selection's validity, which is
                        // false when no valid folder was chosen.
                        return isValid;
                    }
                });
        }

        /// <summary>
        /// A path is the only requirement; description and subfolder flag may stay at their
        /// defaults.
        /// </summary>
        public bool IsValid => !String.IsNullOrEmpty(ApplicationPath);
    }
}
