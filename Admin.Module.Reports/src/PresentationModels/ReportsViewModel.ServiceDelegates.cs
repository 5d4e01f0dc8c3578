/*
 * Nested helper of the reports view model that turns members of the admin service's asynchronous
 * interface into delegates. These cover report actions such as quarantine moves, file deletion and
 * curing, plus downloading a quarantine file, fetching report pages and marking reports read. Each
 * method binds its delegate to the service instance it is given, so later calls go to that
 * instance. Begin delegates take a request, an AsyncCallback and a state object, and return an
 * IAsyncResult. End delegates take that IAsyncResult and return the result, or nothing.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.PresentationModels
{
    using System;
    using System.ComponentModel.Composition;
    using System.Reflection;
    using System.Windows;
    using Business.Admin.Module.Reports.ViewModels;
    using Business.Admin.Module.Reports.Views;
    using Controls.Helpers;
    using Controls.Services;
    using Controls.ViewModels;
    using Infrastructure.UiComposition;
    using Model;
    using Resources;
    using Server.Infrastructure.Services;


    public partial class ReportsViewModel : PagingGridViewModel<ReportItemViewModel>, IReportsViewModel, IAttachable
    {
        private sealed partial class ServiceDelegates
        {
            /// <summary>
            /// Only the completion half exists for adding a guard exclusion; no matching Begin
            /// factory appears here.
            /// </summary>
            internal Action<IAsyncResult> EndAddGuardExclude(Admin.Infrastructure.Services.IAdminServiceAsync service)
            {
                return new Action<IAsyncResult>(service.EndAddGuardExclude);
            }

            /// <summary>
            /// Following the APM pattern, the state object passed here comes back through the
            /// AsyncState of the IAsyncResult given to the callback.
            /// </summary>
            internal Func<Database.Infrastructure.IDsParam, AsyncCallback, object, IAsyncResult> BeginReportActionMoveToQuarantine(Admin.Infrastructure.Services.IAdminServiceAsync service)
            {
                return new Func<Database.Infrastructure.IDsParam, AsyncCallback, object, IAsyncResult>(service.BeginReportActionMoveToQuarantine);
            }

            /// <summary>
            /// The End delegate must be given the IAsyncResult from the matching Begin on the same
            /// service instance. Under the APM pattern, End is where a failure of the call
            /// surfaces.
            /// </summary>
            internal Action<IAsyncResult> EndReportActionMoveToQuarantine(Admin.Infrastructure.Services.IAdminServiceAsync service)
            {
                return new Action<IAsyncResult>(service.EndReportActionMoveToQuarantine);
            }

            internal Func<Database.Infrastructure.IDsParam, AsyncCallback, object, IAsyncResult> BeginReportActionDeleteFiles(Admin.Infrastructure.Services.IAdminServiceAsync service)
            {
                return new Func<Database.Infrastructure.IDsParam, AsyncCallback, object, IAsyncResult>(service.BeginReportActionDeleteFiles);
            }

            internal Action<IAsyncResult> EndReportActionDeleteFiles(Admin.Infrastructure.Services.IAdminServiceAsync service)
            {
                return new Action<IAsyncResult>(service.EndReportActionDeleteFiles);
            }

            internal Func<Database.Infrastructure.IDsParam, AsyncCallback, object, IAsyncResult> BeginReportActionMoveFromQuarantine(Admin.Infrastructure.Services.IAdminServiceAsync service)
            {
                return new Func<Database.Infrastructure.IDsParam, AsyncCallback, object, IAsyncResult>(service.BeginReportActionMoveFromQuarantine);
            }

            internal Action<IAsyncResult> EndReportActionMoveFromQuarantine(Admin.Infrastructure.Services.IAdminServiceAsync service)
            {
                return new Action<IAsyncResult>(service.EndReportActionMoveFromQuarantine);
            }

            /// <summary>
            /// Downloading takes a single IDParam, unlike the report actions, which take an
            /// IDsParam.
            /// </summary>
            internal Func<Database.Infrastructure.IDParam, AsyncCallback, object, IAsyncResult> BeginDownloadQuarantineFile(Admin.Infrastructure.Services.IAdminServiceAsync service)
            {
                return new Func<Database.Infrastructure.IDParam, AsyncCallback, object, IAsyncResult>(service.BeginDownloadQuarantineFile);
            }

            /// <summary>
            /// Besides the report page fetch, this is the only End delegate here that yields a
            /// value, in this case a string.
            /// </summary>
            internal Func<IAsyncResult, string> EndDownloadQuarantineFile(Admin.Infrastructure.Services.IAdminServiceAsync service)
            {
                return new Func<IAsyncResult, string>(service.EndDownloadQuarantineFile);
            }

            internal Func<Database.Infrastructure.IDsParam, AsyncCallback, object, IAsyncResult> BeginReportActionCureVirusMoveFromQuarantine(Admin.Infrastructure.Services.IAdminServiceAsync service)
            {
                return new Func<Database.Infrastructure.IDsParam, AsyncCallback, object, IAsyncResult>(service.BeginReportActionCureVirusMoveFromQuarantine);
            }

            internal Action<IAsyncResult> EndReportActionCureVirusMoveFromQuarantine(Admin.Infrastructure.Services.IAdminServiceAsync service)
            {
                return new Action<IAsyncResult>(service.EndReportActionCureVirusMoveFromQuarantine);
            }

            /// <summary>
            /// This is not a delegate factory: it passes the item's Type to the netgroup IsAgent
            /// extension, so a null item throws here.
            /// </summary>
            internal bool IsAgent(Database.Infrastructure.ClientTreeItem item)
            {
                return Database.Infrastructure.Netgroups.Extensions.IsAgent(item.Type);
            }

            /// <summary>
            /// The request is a GetReportItemsParam wrapped in a NetgroupIDSettingsContainer.
            /// </summary>
            internal Func<Database.Infrastructure.NetgroupIDSettingsContainer<Database.Infrastructure.GetReportItemsParam>, AsyncCallback, object, IAsyncResult> BeginGetReportItems(Admin.Infrastructure.Services.IAdminServiceAsync service)
            {
                return new Func<Database.Infrastructure.NetgroupIDSettingsContainer<Database.Infrastructure.GetReportItemsParam>, AsyncCallback, object, IAsyncResult>(service.BeginGetReportItems);
            }

            /// <summary>
            /// The completion half yields a PagedDataResult of ReportItem records.
            /// </summary>
            internal Func<IAsyncResult, Database.Infrastructure.PagedDataResult<Database.Infrastructure.Report.ReportItem>> EndGetReportItems(Admin.Infrastructure.Services.IAdminServiceAsync service)
            {
                return new Func<IAsyncResult, Database.Infrastructure.PagedDataResult<Database.Infrastructure.Report.ReportItem>>(service.EndGetReportItems);
            }

            /// <summary>
            /// The request pairs the report IDs with a bool, and the service decides how that bool
            /// is applied.
            /// </summary>
            internal Func<Database.Infrastructure.ItemPair<Database.Infrastructure.IDsParam, bool>, AsyncCallback, object, IAsyncResult> BeginSetReportsAsRead(Admin.Infrastructure.Services.IAdminServiceAsync service)
            {
                return new Func<Database.Infrastructure.ItemPair<Database.Infrastructure.IDsParam, bool>, AsyncCallback, object, IAsyncResult>(service.BeginSetReportsAsRead);
            }

            internal Action<IAsyncResult> EndSetReportsAsRead(Admin.Infrastructure.Services.IAdminServiceAsync service)
            {
                return new Action<IAsyncResult>(service.EndSetReportsAsRead);
            }
        }
    }
}
