/*
 * Backs a dialog that asks for a backup password, either typed in or imported from a .pwd file.
 * The constructor creates the dialog view and binds it to this instance. Because the export is
 * non-shared, every import gets its own view model and view. The import command opens a file
 * picker through the visualizer service and puts the file's first line into Password; failures are
 * shown as an error message.
 */
using System;
using System.IO;
using System.ComponentModel.Composition;
using System.Windows.Input;
using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Resources;
using Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Dialogs;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.ViewModels
{
    [Export(typeof(IGetBackupPasswordDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class GetBackupPasswordDialogViewModel : ValidationViewModel, IGetBackupPasswordDialogViewModel
    {
        public Control View { get; private set; }

        public ICommand ImportPasswordCommand { get; private set; }

        private readonly IUIVisualizerService _uiVisualizer;

        [LocalizableRequired(typeof(Res), "GetBackupPasswordDialog.ProvidePassword")]
        public string Password
        {
            get
            {
                return GetValue("Password", string.Empty);
            }
            set
            {
                SetValue("Password", value);
            }
        }

        [ImportingConstructor]
        public GetBackupPasswordDialogViewModel(IUIVisualizerService uiVisualizer)
        {
            _uiVisualizer = uiVisualizer;
            ImportPasswordCommand = new DelegateCommand(OnImportPassword);
            View = new GetBackupPasswordDialog();
            View.DataContext = this;
        }

        /// <summary>
        /// Runs only the validation attached to Password, such as the required attribute above.
        /// </summary>
        public bool IsValid()
        {
            return Validate("Password");
        }

        private void OnImportPassword(object obj)
        {
            _uiVisualizer.ShowOpenFileDialog(this, new FileDialogOptions
            {
                Title = ResHelper<Res>.Get("GetBackupPasswordDialog.ImportPassword"),
                FileName = ".pwd",
                DefaultExt = ".pwd",
                Filter = "(.pwd)|*.pwd"
            },
            (fi, error) =>
            {
                try
                {
                    if (fi != null)
                    {
                        // The reader detects the encoding from a byte-order mark and, when
                        // disposed, closes the file stream too.
                        using (var sr = new StreamReader(fi.OpenRead(), true))
                        {
                            Import(sr);
                        }
                    }
                }
                catch (Exception e)
                {
                    // An exception's message replaces any error passed in by the dialog, so only
                    // one message is shown.
                    error = e.Message;
                }
                if (!string.IsNullOrEmpty(error))
                {
                    _uiVisualizer.ShowError(error);
                }
            });
        }

        private void Import(StreamReader sr)
        {
            try
            {
                if (sr != null)
                {
                    // Only the first line is used; for an empty file ReadLine returns null, which
                    // is assigned as is. Read errors here are swallowed and never reach the
                    // caller's catch.
                    Password = sr.ReadLine();
                }
            }
            catch (Exception)
            {

            }
        }
    }
}
