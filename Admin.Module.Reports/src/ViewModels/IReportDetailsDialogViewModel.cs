/*
 * Declares the view model contract for a report dialog that a caller fills with one ReportItem
 * through Init before showing it.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.ViewModels
{
    /// <summary>
    /// Details dialog that shows one report as text.
    /// </summary>
    public interface IReportDetailsDialogViewModel : IDialogViewModel
    {
        /// <summary>
        /// currentTreeItem defaults to null, so callers with no client tree selection can pass only
        /// the report.
        /// </summary>
        void Init(ReportItem report, ClientTreeSelectEventParam currentTreeItem = null);
    }
}
