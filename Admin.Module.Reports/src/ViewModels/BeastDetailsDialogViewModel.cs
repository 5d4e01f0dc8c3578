/*
 * Specializes the shared report details dialog for BEAST reports. InitSpecialization parses the
 * report into BeastReportItem, and that parsed item also supplies the details text.
 * OnAddToBeastWhitelist builds an insert request from the base class's _report and the parsed
 * report string. After that call completes, it writes an audit entry to the server log and closes
 * the dialog.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.Parsers.Beast;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Log;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using ReportItem = Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report.ReportItem;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.ViewModels
{
    [Export(typeof(IBeastDetailsDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class BeastDetailsDialogViewModel : ReportDetailsDialogViewModel, IBeastDetailsDialogViewModel
    {
        [ImportingConstructor]
        public BeastDetailsDialogViewModel(IAdminServiceProvider adminService)
            : base(adminService)
        {
        }

        public BeastReportItemParsed BeastReportItem
        {
            get { return GetValue<BeastReportItemParsed>("BeastReportItem"); }
            set { SetValue("BeastReportItem", value); }
        }

        public void OnCancel()
        {
            RaiseCloseRequest(true);
        }

        public void OnAddToBeastWhitelist()
        {
            // Without a loaded report there is nothing to whitelist, so the method does nothing.
            if (_report == null) return;

            // The request names the application by the report's file name, targets only the
            // report's own server, and carries the report ID plus the parsed report string.
            _adminService.InvokeAsync<InsertBeastWhitelistItemParam>(c => c.BeginInsertBeastWhitelistItem, c => c.EndInsertBeastWhitelistItem, new InsertBeastWhitelistItemParam
            {
                ApplicationName = _report.FileName,
                ReportString = BeastReportItem.ExtendedData.Data.Reportstring,
                ServerNames = new List<string> { _report.ServerName },
                ReportId = _report.ID
            }, () =>
            {
                // The audit entry is recorded as a false positive added to the BEAST whitelist,
                // scoped to the all-servers netgroup node.
                AuditingData auditData =
                    new AuditingData(AuditingDataType.FalsePositivesAddedToBeastWhitelist, "TreeNodeAllMms",
                        NetgroupType.AllMms);
                auditData.Server = _report.ServerName;
                // Key "1" carries the file name as the entry's data.
                auditData.Data.Add("1", _report.FileName);

                // Passes a null callback, so the dialog closes right away without waiting for the
                // audit call.
                _adminService.InvokeAsync<AuditingData>(
                    s => s.BeginPutAuditingIntoServerLog, s => s.EndPutAuditingIntoServerLog, auditData, null);

                RaiseCloseRequest(true);
            });
        }

        protected override void InitSpecialization(ReportItem report, ClientTreeSelectEventParam currentTreeItem)
        {
            BeastReportItem = new BeastReportItemParsed(report);
        }

        protected override string GetDetailsText()
        {
            // Relies on InitSpecialization having set BeastReportItem first.
            return BeastReportItem.ToDetailsText();
        }
    }

}
