/*
 * Backs a yes/no/cancel/all dialog about deleting a quarantine report. The caller passes the
 * prompt through Init, shows View, and reads RemoveReport, UseForAllReports and Cancel after it
 * closes. Each of the four commands sets those flags and then requests the close.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.Dialogs;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.ViewModels
{
    [Export(typeof (IDeleteQuarantineReportDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class DeleteQuarantineReportDialogViewModel: ViewDialogModelBase, IDeleteQuarantineReportDialogViewModel
    {
        private string _message;
        /// <summary>
        /// Stays false unless DeleteCommand or DeleteAllCommand ran.
        /// </summary>
        public bool RemoveReport { get; set; }
        /// <summary>
        /// Publicly settable, and DeleteCommand leaves it unchanged, so a value set before "Delete"
        /// carries through to the caller.
        /// </summary>
        public bool UseForAllReports { get; set; }
        /// <summary>
        /// Only OnCancel sets this, and only to true, so it tells a cancel apart from "don't
        /// delete", which clears the same two flags.
        /// </summary>
        public bool Cancel { get; private set; }

        public Control View { get; private set; }

        public DelegateCommand DeleteCommand { get; private set; }
        public DelegateCommand DontDeleteCommand { get; private set; }
        public DelegateCommand CancelCommand { get; private set; }
        public DelegateCommand DeleteAllCommand { get; private set; }

        public string Message
        {
            get
            {
                return _message;
            }
            set
            {
                // Notification is raised only on a real change, so setting the same text twice
                // causes no update.
                if (_message != value)
                {
                    _message = value;
                    NotifyPropertyChanged( "Message" );
                }
            }
        }

        public DeleteQuarantineReportDialogViewModel()
        {
            DeleteCommand = new DelegateCommand( OnYes );
            CancelCommand = new DelegateCommand( OnCancel );
            DontDeleteCommand = new DelegateCommand( OnNo );
            DeleteAllCommand = new DelegateCommand( OnDeleteAll );
            View = new DeleteQuarantineReportDialog();
            View.DataContext = this;
        }

        public void Init(string msg)
        {
            Message = msg;
        }

        private void OnYes(object obj)
        {
            // Resulting flags: RemoveReport true, UseForAllReports as before, Cancel untouched.
            RemoveReport = true;
            RaiseCloseRequest( true );
        }
        private void OnNo(object obj)
        {
            RemoveReport = false;
            UseForAllReports = false;
            RaiseCloseRequest(true);
        }
        private void OnCancel(object obj)
        {
            RemoveReport = false;
            UseForAllReports = false;
            Cancel = true;
            RaiseCloseRequest(true);
        }
        private void OnDeleteAll( object obj )
        {
            // Sets both flags to true.
            RemoveReport = true;
            UseForAllReports = true;
            RaiseCloseRequest( true );
        }
    }
}
