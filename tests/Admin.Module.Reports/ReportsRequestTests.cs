using System.Linq;
using Xunit;
using R = Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events.NotificationBarRequestType;

namespace Dalnolio.AntiVirus.Business.Tests.Reports
{
    public class ReportsRequestTests
    {
        // The bar's requests whose reports the list filters (NotificationBarViewModel).
        private static readonly R[] Filtering = { R.AllEvents, R.Errors, R.Exchange, R.Requests };

        /// <summary>
        /// A bar request filters the report list only if ReportsViewModel.OnNotificationBarRequestEvent
        /// and ReportsView.ApplyFilters both let it through and ReportsViewFilterSettings.Update has
        /// a case of its own for it.
        /// </summary>
        [Fact]
        public void EachFilteringRequestOfTheBarPassesBothReadersToItsOwnFilter()
        {
            var viewModel = new[] { R.AvPrimary, R.AvSecondary, R.Firewall, R.Application, R.Exchange, R.ApplicationControl };
            var view = new[] { R.Malware, R.Pup, R.Suspicion, R.Impassable, R.Exploit, R.MoreSuspition };
            var filters = new[] { R.DangerousReports, R.Reports, R.WithoutSpamMail, R.ExtendedReports, R.FreshCoreReports, R.FritzBoxReports };

            foreach (var t in Filtering)
            {
                Assert.Contains(t, viewModel);
                Assert.Contains(t, view);
            }
            Assert.Equal(Filtering.Length, filters.Intersect(Filtering).Count());
        }

        /// <summary>
        /// DefaultViewModel.SetModule opens the Logs page for PendingReports and the Reports page for
        /// four other names; LogsViewModel and LogsView then filter the logs they read.
        /// </summary>
        [Fact]
        public void TheBarsRequestsOpenThePageTheyFilter()
        {
            Assert.Equal(R.PendingReports, R.Logs);
            Assert.Contains(R.Logs, new[] { R.LogsDisplayCriticalWarningLogs, R.LogsDisplayErrorLogs });
            Assert.Contains(R.Logs, new[] { R.ShowNewLogs, R.ShowNewReports });
            Assert.Empty(Filtering.Except(new[] { R.FileDetection, R.CrashReport, R.ReportUpdateFailure, R.VirusDefinitionsNotUpToDate }));
        }
    }
}
