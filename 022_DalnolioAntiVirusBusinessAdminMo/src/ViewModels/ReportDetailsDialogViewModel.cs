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
        /// inside it.
        /// </summary>
        public virtual void Init(ReportItem report, ClientTreeSelectEventParam currentTreeItem = null)
        {
            _report = report;
            InitSpecialization(report, currentTreeItem);
        }

        protected abstract void InitSpecialization(ReportItem report, ClientTreeSelectEventParam currentTreeItem);

        protected abstract string GetDetailsText();

        /// <summary>
        /// Recomputed on every read from GetDetailsText; this property raises no change
        /// notification of its own.
        /// </summary>
        public string DetailsText => GetDetailsText();
    }
}
