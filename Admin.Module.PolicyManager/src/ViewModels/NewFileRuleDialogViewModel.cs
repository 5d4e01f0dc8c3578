/*
 * Creates a file-based application control rule from a file the user picks on a client. OnGetFile
 * opens a file selector configured from the tree selection given to Init. A committed, valid
 * choice starts GetFileInfoTask through the admin service, with IsBusy set for the duration. That
 * sequence reads the file's version data and MD5 locally or asks the server for a remote machine.
 * It then opens a properties dialog whose choices decide which values are copied into Model and
 * which are cleared.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.PolicyManager;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.Resources;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using ControlsRes = Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res;
using BrowseClientResultError = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node.BrowseClientResultError;

namespace Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.ViewModels
{
    /// <summary>
    /// Exported to MEF as non-shared, so each import gets its own instance with its own View, Model
    /// and tree selection.
    /// </summary>
    [Export(typeof(INewFileRuleDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class NewFileRuleDialogViewModel : ViewModel, INewFileRuleDialogViewModel
    {
        private readonly IUIVisualizerService _uiVisualizer;
        private readonly IAdminServiceProvider _adminService;

        /// <summary>
        /// Set only by Init; OnGetFile reads its Windows clients and tenants to configure the
        /// selector, so Init must run before GetFileCommand is executed.
        /// </summary>
        private ClientTreeSelectEventParam _currentTreeItem;

        public Control View { get; private set; }

        /// <summary>
        /// True from the moment a committed file choice starts the lookup until the completion
        /// callback passed to InvokeAsync resets it.
        /// </summary>
        public bool IsBusy
        {
            get { return GetValue<bool>(); }
            set { SetValue(value); }
        }

        public ApplicationControlRuleItemViewModel Model { get; set; }

        public DelegateCommand GetFileCommand { get; private set; }

        [ImportingConstructor]
        public NewFileRuleDialogViewModel(
            IUIVisualizerService uiVisualizer,
            IAdminServiceProvider adminService)
        {
            _uiVisualizer = uiVisualizer;
            _adminService = adminService;
            GetFileCommand = new DelegateCommand(OnGetFile);
            // The view is built here and bound to this instance, so its bindings resolve against
            // IsBusy, Model and GetFileCommand.
            View = new NewFileRuleDialog();
            View.DataContext = this;
        }

        /// <summary>
        /// Reads the whole file and returns its MD5 hash as a hex string; it is used only for local
        /// files, because remote files get their hash from the server result.
        /// </summary>
        private string GetMD5(string path)
        {
            var file = File.OpenRead(path);
            var md = new MD5CryptoServiceProvider();
            byte[] result = md.ComputeHash(file);
            file.Close();
            // BitConverter yields pairs such as "A1-0F-…"; dropping the dashes gives a
            // 32-character string, e.g. "A10F…", for the 16-byte hash.
            return BitConverter.ToString(result).Replace("-","").ToUpper();
        }

        private void OnGetFile(object obj)
        {
            _uiVisualizer.ShowDialogModel<IFileFolderSelectorDialogViewModel>(
                this, new DialogOptions
                {
                    Title = ResHelper<ControlsRes>.Get("ExcludePathsDialog.SearchFile"),
                    Init = o =>
                    {
                        var selector = o as FileFolderSelectorDialogViewModel;
                        selector.Init(
                            ClientItemSelectorType.File, _currentTreeItem.SelectedWindowsClients, _currentTreeItem.ReadTenants(),
                            false);
                    },
                    Click = (o, b) =>
                    {
                        var selector = o as FileFolderSelectorDialogViewModel;
                        // Only a commit starts the lookup; any other button returns true and
                        // leaves Model untouched.
                        if (b.IsCommit())
                        {
                            // An invalid selection returns false before IsBusy is set, so no
                            // lookup starts.
                            if (!selector.IsValid)
                                return false;

                            IsBusy = true;

                            // The iterator is passed unstarted, and its steps run as the service
                            // enumerates it; the callback clears IsBusy once the sequence ends.
                            _adminService.InvokeAsync(
                                GetFileInfoTask(selector),
                                () => IsBusy = false);
                        }
                        return true;
                    }
                });
        }

        /// <summary>
        /// Yields its steps in order: the remote query if needed, an optional notice, then the
        /// properties dialog. The steps after the query read resultError and fileRuleItem, which
        /// its callback fills in, so each yielded task is expected to finish before enumeration
        /// resumes.
        /// </summary>
        private IEnumerable<Task> GetFileInfoTask(FileFolderSelectorDialogViewModel model)
        {
            var machineName = model.SelectedMachine;

            var fileRuleItem = new ApplicationControlRuleItem();
            // Stays None on the local path, so the FileNotFound notice can only follow a remote
            // query.
            var resultError = BrowseClientResultError.None;

            // The local branch runs synchronously before anything is yielded, reading the selected
            // path on this machine's file system.
            if (model.IsLocal)
            {
                try
                {
                    // If reading fails, properties assigned before the exception keep their values
                    // and the rest keep their defaults; the properties dialog still opens.
                    var versionInfo = FileVersionInfo.GetVersionInfo(model.SelectedFileName);

                    fileRuleItem.ApplicationName = Path.GetFileName(versionInfo.FileName);
                    fileRuleItem.ProductName = versionInfo.ProductName;
                    fileRuleItem.Copyright = versionInfo.LegalCopyright;
                    // Start and end of the version range both get the single product version, so
                    // the range covers exactly that version.
                    fileRuleItem.VersionEnd = versionInfo.ProductVersion;
                    fileRuleItem.VersionStart = versionInfo.ProductVersion;
                    fileRuleItem.MD5 = GetMD5(model.SelectedFileName);
                }
                catch (Exception)
                {
                    // nothing todo
                }
            }
            else
            {
                // Remote files are described by the server. When the result carries no FileInfo,
                // only the error is recorded and fileRuleItem keeps its default values.
                yield return _adminService.InvokeAsync<FileInfoQuery, FileInfoResult>(
                    svc => svc.BeginGetFileInfo, svc => svc.EndGetFileInfo,
                    new FileInfoQuery
                    {
                        MachineName = model.SelectedMachine,
                        Path = model.SelectedFileName,
                    },
                    r =>
                    {
                        resultError = r.Error;
                        if (r.FileInfo != null)
                        {
                            fileRuleItem.ApplicationName = r.FileInfo.Name;
                            fileRuleItem.ProductName = r.FileInfo.ProductName;
                            fileRuleItem.Copyright = r.FileInfo.Copyright;
                            fileRuleItem.VersionEnd = r.FileInfo.FileVersion;
                            fileRuleItem.VersionStart = r.FileInfo.FileVersion;
                            fileRuleItem.MD5 = r.FileInfo.MD5;
                        }
                    });
            }

            // The notice does not stop the flow; the properties dialog opens afterwards with
            // whatever fileRuleItem holds.
            if (resultError == BrowseClientResultError.FileNotFound)
            {
                yield return _uiVisualizer.ShowInformation(
                    ResHelper<Res>.Get("NewFileRuleDialog.ClientNotClearlyIdentifiable"));
            }

            // The properties dialog is initialised from a new item built from fileRuleItem. Model
            // changes only when the user confirms with OK.
            yield return _uiVisualizer.ShowDialogModel<ISelectPropertiesDialogViewModel>(
                this, new DialogOptions
                {
                    Title = ResHelper<Res>.Get("NewFileRuleDialog.gbxFilePatterns"),
                    Init = o => (o as SelectPropertiesDialogViewModel)?.Init(
                        new ApplicationControlRuleItemViewModel(new ApplicationControlRuleItem(fileRuleItem))),
                    Click = (o, b) =>
                    {
                        // Any button other than OK closes the dialog and leaves Model as it was.
                        if (b != DialogButton.OK)
                            return true;

                        var properties = o as SelectPropertiesDialogViewModel;    

                        if (properties.UseCopyright)
                            Model.Copyright = fileRuleItem.Copyright;
                        else
                            Model.Copyright = String.Empty;

                        if (properties.UseMD5)
                            Model.MD5 = fileRuleItem.MD5;
                        else
                            Model.MD5 = String.Empty;

                        if(properties.UseName)
                            Model.ApplicationName = fileRuleItem.ApplicationName;
                        else
                            Model.ApplicationName = String.Empty;

                        if (properties.UseProductName)
                            Model.ProductName = fileRuleItem.ProductName;
                        else
                            Model.ProductName = String.Empty;

                        // Version start and end are taken or cleared together by one flag.
                        if (properties.UseVersion)
                        {
                            Model.VersionEnd = fileRuleItem.VersionEnd;
                            Model.VersionStart = fileRuleItem.VersionStart;
                        }
                        else
                        {
                            Model.VersionEnd = String.Empty;
                            Model.VersionStart = String.Empty;
                        }

                        // The values were written to Model's own properties, so a change of Model
                        // as a whole is raised to refresh bindings through it.
                        NotifyPropertyChanged(nameof(Model));

                        return true;
                    }
                });
        }

        /// <summary>
        /// Delegates to Model, so Init must have set Model before this is read.
        /// </summary>
        public bool IsValid => Model.IsValid;

        /// <summary>
        /// Stores the rule being edited and the tree selection; both are needed before the command
        /// or IsValid is used.
        /// </summary>
        public void Init(ApplicationControlRuleItemViewModel model, ClientTreeSelectEventParam p)
        {
            Model = model;
            _currentTreeItem = p;
        }
    }
}
