/*
 * Backs a dialog for editing a list of email or domain entries that serves as a whitelist or a
 * blacklist, depending on the flag passed to Init. Init has to run first to set the mode and fill
 * ListItems. Add, edit and delete change the Added and Deleted flags on the item view models
 * instead of always removing entries, and they leave those states in ListItems for whatever reads
 * it afterwards. Selection reaches the model through ListSelectionChangedCommand, which refills
 * SelectedListItems and refreshes the edit and delete commands. Import and export move the entries
 * as a JSON array of strings through the file dialogs of the visualizer service.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Controls.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Controls.TriggerActions;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Newtonsoft.Json;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ExchangeManager.ViewModels
{
    /// <summary>
    /// NonShared creation gives every import its own instance, with its own view, list and
    /// selection.
    /// </summary>
    [Export(typeof(IDomainWhiteBlacklistDialogViewModel)), PartCreationPolicy(CreationPolicy.NonShared)]
    public class DomainWhiteBlacklistDialogViewModel : ViewModel, IDomainWhiteBlacklistDialogViewModel
    {
        private readonly List<AntiSpamListItemViewModel> _selectedListItems = new List<AntiSpamListItemViewModel>();
        private ObservableCollectionEx<AntiSpamListItemViewModel> _listItems = new ObservableCollectionEx<AntiSpamListItemViewModel>();
        private bool _useWhitelist;

        private readonly IUIVisualizerService _uiVisualizer;
        private readonly IUISyncContext _uiSync;

        /// <summary>
        /// The view is built here and its DataContext is set to this instance, so the view's
        /// bindings and commands resolve against this model.
        /// </summary>
        [ImportingConstructor]
        public DomainWhiteBlacklistDialogViewModel(IAdminServiceProvider adminService,
            IUIVisualizerService uiVisualizer, IAdminServiceSettings serviceSettings,
            IUISyncContext uiSync)
        {
            _uiVisualizer = uiVisualizer;
            _uiSync = uiSync;
            View = new DomainWhiteBlacklistDialog();
            View.DataContext = this;
            ExportCommand = new DelegateCommand(OnExport);
            ImportCommand = new DelegateCommand(OnImport);
            AddListCommand = new DelegateCommand(OnAddList);
            // Edit needs exactly one selected item and delete needs at least one. These predicates
            // are only re-evaluated when OnListSelectionChanged raises CanExecuteChanged.
            EditListCommand = new DelegateCommand(OnEditList, o => SelectedListItems.Count == 1);
            DeleteListCommand = new DelegateCommand(OnDeleteList, o => SelectedListItems.Any());
            ListSelectionChangedCommand = new DelegateCommand(OnListSelectionChanged);
        }

        public System.Windows.Controls.Control View { get; private set; }

        public ICommand AddListCommand { get; private set; }
        public ICommand EditListCommand { get; private set; }
        public ICommand DeleteListCommand { get; private set; }
        public ICommand ListSelectionChangedCommand { get; private set; }

        public ICommand ImportCommand { get; private set; }
        public ICommand ExportCommand { get; private set; }


        /// <summary>
        /// Returns the internal list itself, so ReplaceRange in OnListSelectionChanged updates the
        /// same instance that the command predicates check.
        /// </summary>
        public IList<AntiSpamListItemViewModel> SelectedListItems
        {
            get { return _selectedListItems; }
        }

        public ObservableCollectionEx<AntiSpamListItemViewModel> ListItems
        {
            get { return _listItems; }
        }

        /// <summary>
        /// The resource key follows the mode that Init sets.
        /// </summary>
        public string InfoText
        {
            get
            {
                return _useWhitelist
                    ? ResHelper<Res>.Get("Common.tblWhitelistInfo")
                    : ResHelper<Res>.Get("Common.tblBlacklistInfo");
            }
        }

        private void OnExport(object obj)
        {
            this._uiVisualizer.ShowSaveFileDialog(this, new FileDialogOptions()
            {
                Title = ResHelper<Res>.Get("Common.Export"),
                DefaultExt = ".json",
                Filter = "(.json)|*.json",
            }, ((stream, file, error) =>
            {
                // When the dialog reports an error, it is shown and nothing is written.
                if (!string.IsNullOrEmpty(error))
                {
                    this._uiVisualizer.ShowError(error);
                    return;
                }

                if (stream != null)
                {
                    // Disposing the writer also closes the stream that the dialog handed over.
                    using (var streamWriter = new StreamWriter(stream))
                    {
                        var serializer = new JsonSerializer();
                        serializer.Serialize(streamWriter, this.ListItems.Select(item => item.AntiSpamListItem.Entry).ToList());
                    }
                }
            }));
        }

        private void OnImport(object obj)
        {
            this._uiVisualizer.ShowOpenFileDialog(this, new FileDialogOptions()
            {
                Title = ResHelper<Res>.Get("Common.Import"),
                DefaultExt = ".json",
                Filter = "(.json)|*.json",
            }, (fi, error) =>
            {
                // A non-null file info is the only case in which anything is read.
                if (fi != null)
                {
                    try
                    {
                        using (var fileStream = fi.OpenRead())
                        using (var streamReader = new StreamReader(fileStream))
                        {
                            var serializer = new JsonSerializer();
                            var results =
                                serializer.Deserialize(streamReader, typeof(List<string>)) as
                                    List<string>;

                            // Imported strings are appended as new Added items after the existing
                            // ones. They are not validated or checked for duplicates. JSON that is
                            // not a string array, or a JSON null (which leaves results null),
                            // throws here and is caught below.
                            this.ListItems.AddRange(results.Select(li => new AntiSpamListItemViewModel(new AntiSpamListItem()
                            {
                                Entry = li,
                                Added = true
                            })));
                        }
                    }
                    catch (Exception ex)
                    {
                        // The message is only kept to trigger the generic error below and is not
                        // shown itself.
                        error = ex.Message;
                    }
                }

                // The generic import error appears both when no file info came back and when
                // reading failed.
                if (fi == null
                    || !string.IsNullOrEmpty(error))
                {
                    this._uiVisualizer.ShowError(ResHelper<Res>.Get("Common.ImportError"));
                }
            });
        }

        /// <summary>
        /// Sets the mode and replaces all current items. Call this before the dialog is used so
        /// that InfoText and the dialog titles match the list.
        /// </summary>
        public void Init(IEnumerable<AntiSpamListItemViewModel> listItems, bool useWhitelist)
        {
            _useWhitelist = useWhitelist;
            ListItems.ReplaceRange(listItems);
        }

        /// <summary>
        /// Accepts only non-empty input that passes ValidateEmailOrDomain, and appends it to the
        /// end of the list flagged as Added.
        /// </summary>
        private void OnAddList(object obj)
        {
            _uiVisualizer.ShowInputDialog(this,
                _useWhitelist ? ResHelper<Res>.Get("Common.Whitelist") : ResHelper<Res>.Get("Common.Blacklist"),
                _useWhitelist ? ResHelper<Res>.Get("Common.AddWhitelist") : ResHelper<Res>.Get("Common.AddBlacklist"),
                string.Empty, entry =>
                {
                    ListItems.Add(new AntiSpamListItemViewModel(new AntiSpamListItem { Entry = entry, Added = true }));
                },
                entry =>
                    !string.IsNullOrEmpty(entry) && EmailAddressValidator.ValidateEmailOrDomain(entry));
        }

        private void OnEditList(object obj)
        {
            // Repeats the command's condition, because Execute can be invoked without consulting
            // CanExecute.
            if (SelectedListItems.Count == 1)
                _uiVisualizer.ShowInputDialog(this,
                    _useWhitelist ? ResHelper<Res>.Get("Common.Whitelist") : ResHelper<Res>.Get("Common.Blacklist"),
                    _useWhitelist
                        ? ResHelper<Res>.Get("AntiSpamView.EditWhitelist")
                        : ResHelper<Res>.Get("AntiSpamView.EditBlacklist"),
                    SelectedListItems.First().Entry, entry =>
                    {
                        // An entry added in this dialog is simply renamed. An original entry is
                        // kept and flagged Deleted, and its replacement is inserted right after
                        // it. For example, original "a.com" at index 2 edited to "b.com" stays at
                        // 2 as Deleted, and an Added "b.com" appears at 3.
                        if (SelectedListItems.First().Added)
                        {
                            SelectedListItems.First().Entry = entry;
                        }
                        else
                        {
                            SelectedListItems.First().Deleted = true;
                            ListItems.Insert(ListItems.IndexOf(SelectedListItems.First()) + 1,
                                new AntiSpamListItemViewModel(new AntiSpamListItem { Entry = entry, Added = true }));
                        }
                    },
                    r => !string.IsNullOrEmpty(r) && EmailAddressValidator.ValidateEmailOrDomain(r));
        }

        private void OnDeleteList(object obj)
        {
            // Flags every selected item first, originals and new ones alike.
            foreach (var item in SelectedListItems)
            {
                item.Deleted = true;
            }

            // Only items that are both Deleted and Added, meaning they were created in this
            // dialog, leave the list. Deleted originals stay visible with their flag set.
            ListItems.RemoveRange(ListItems.Where(item => item.Deleted &&
                                                          item.Added).ToList());
        }

        private void OnListSelectionChanged(object obj)
        {
            // Any other payload is ignored, and the selection stays as it was.
            if (obj is MapSelectorEventArgs)
            {
                // Copies the selected items into the existing list. Any item that is not an
                // AntiSpamListItemViewModel makes the Cast throw.
                SelectedListItems.ReplaceRange(((MapSelectorEventArgs)obj).SelectedItems.Cast<AntiSpamListItemViewModel>());

                // Both commands are refreshed through the UI sync context, so bound buttons pick
                // up the new selection count.
                _uiSync.Execute(() =>
                {
                    this.EditListCommand.RaiseCanExecuteChanged();
                    this.DeleteListCommand.RaiseCanExecuteChanged();
                });
            }
        }
    }
}
