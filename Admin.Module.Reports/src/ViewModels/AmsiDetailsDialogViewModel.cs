/*
 * Specializes the shared report details dialog for AMSI reports: the report is parsed into
 * AmsiReportItem, and the details text is produced from that parsed item.
 */
using System.ComponentModel.Composition;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.Parsers.Amsi;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.ViewModels
{
    [Export(typeof(IAmsiDetailsDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class AmsiDetailsDialogViewModel : ReportDetailsDialogViewModel, IAmsiDetailsDialogViewModel
    {
        [ImportingConstructor]
        public AmsiDetailsDialogViewModel(IAdminServiceProvider adminService)
            : base(adminService)
        {
        }

        public AmsiReportItemParsed AmsiReportItem
        {
            get { return GetValue<AmsiReportItemParsed>("AmsiReportItem"); }
            set { SetValue("AmsiReportItem", value); }
        }

        protected override void InitSpecialization(ReportItem report, ClientTreeSelectEventParam currentTreeItem)
        {
            // Replaces the parsed item on every initialization, so bindings see the new report.
            AmsiReportItem = new AmsiReportItemParsed(report);
        }

        protected override string GetDetailsText()
        {
            // Relies on InitSpecialization having run first; before that AmsiReportItem is null.
            return AmsiReportItem.ToDetailsText();
        }
    }
}
