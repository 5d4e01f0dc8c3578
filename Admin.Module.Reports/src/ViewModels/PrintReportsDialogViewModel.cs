/*
 * Backs the print options dialog: the constructor builds the dialog view and binds it to this
 * instance, and the properties hold the print area and which columns to show. Each setter raises a
 * change notification only when the value actually changes. The defaults are print all, user
 * hidden, virus, file and folder shown, and the selection option disabled.
 */
using System.ComponentModel.Composition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.Dialogs;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.ViewModels
{
    /// <summary>
    /// NonShared creation gives each import its own instance, starting from the default values.
    /// </summary>
    [Export(typeof(IPrintReportsDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class PrintReportsDialogViewModel : Admin.Infrastructure.ViewModels.ViewModel, IPrintReportsDialogViewModel
    {
        /// <summary>
        /// The explicit int base fixes PrintSelection at 0 and PrintAll at 1.
        /// </summary>
        public enum PrintAreaType : int
        {
            PrintSelection,
            PrintAll
        }

        public System.Windows.Controls.Control View { get; private set; }

        /// <summary>
        /// Each instance creates its own dialog view, whose bindings resolve against this view
        /// model through DataContext.
        /// </summary>
        public PrintReportsDialogViewModel()
        {
            View = new PrintReportsDialog();
            View.DataContext = this;
        }

        /// <summary>
        /// Reads false until it is set, because its backing field has no initializer.
        /// </summary>
        public bool PrintOnlySelectionEnabled

        {
            get
            {
                return _printOnlySelectionEnabled;
            }
            set
            {
                if (_printOnlySelectionEnabled != value)
                {
                    _printOnlySelectionEnabled = value;
                    NotifyPropertyChanged("PrintOnlySelectionEnabled");
                }
            }
        }
        private bool _printOnlySelectionEnabled;

        /// <summary>
        /// Starts at PrintAll rather than the enum's zero value, PrintSelection.
        /// </summary>
        private PrintAreaType _printArea = PrintAreaType.PrintAll;

        public PrintAreaType PrintArea
        {
            get
            {
                return _printArea;
            }
            set
            {
                if (_printArea != value)
                {
                    _printArea = value;
                    NotifyPropertyChanged("PrintArea");
                }
            }
        }

        /// <summary>
        /// The only show flag that starts false; the others begin true.
        /// </summary>
        private bool _showUser;
        public bool ShowUser
        {
            get
            {
                return _showUser;
            }
            set
            {
                if (_showUser != value)
                {
                    _showUser = value;
                    NotifyPropertyChanged("ShowUser");
                }
            }
        }

        private bool _showVirus = true;
        public bool ShowVirus
        {
            get
            {
                return _showVirus;
            }
            set
            {
                if (_showVirus != value)
                {
                    _showVirus = value;
                    NotifyPropertyChanged("ShowVirus");
                }
            }
        }

        private bool _showFile = true;
        public bool ShowFile
        {
            get
            {
                return _showFile;
            }
            set
            {
                if (_showFile != value)
                {
                    _showFile = value;
                    NotifyPropertyChanged("ShowFile");
                }
            }
        }

        private bool _showFolder = true;
        public bool ShowFolder
        {
            get
            {
                return _showFolder;
            }
            set
            {
                if (_showFolder != value)
                {
                    _showFolder = value;
                    NotifyPropertyChanged("ShowFolder");
                }
            }
        }
    }
}
