using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report;
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.ViewModels
{
    public abstract class ReportDetailsDialogViewModel : ViewDialogModelBase, IReportDetailsDialogViewModel
    {
        protected readonly IAdminServiceProvider _adminService;
        protected ReportItem _report;

        public Control View { get; private set; }

        protected ReportDetailsDialogViewModel(IAdminServiceProvider adminService)
        {
            _adminService = adminService;

            // Each dialog instance owns its own view, bound to itself as DataContext.
            View = new ReportDetailsDialog();
            View.DataContext = this;
        }

        /// <summary>
        /// The report is stored before InitSpecialization runs, so subclasses can read _report
        /// inside it. The view, bound before Init, then reads DetailsText again.
        /// </summary>
        public virtual void Init(ReportItem report, ClientTreeSelectEventParam currentTreeItem = null)
        {
            _report = report;
            InitSpecialization(report, currentTreeItem);
            NotifyPropertyChanged(nameof(DetailsText));
        }

        protected abstract void InitSpecialization(ReportItem report, ClientTreeSelectEventParam currentTreeItem);

        protected abstract string GetDetailsText();

        /// <summary>
        /// Recomputed on every read from GetDetailsText; Init raises its change.
        /// </summary>
        public string DetailsText => GetDetailsText();
    }
}
