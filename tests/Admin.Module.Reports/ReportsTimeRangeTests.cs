using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Xunit;

namespace Dalnolio.AntiVirus.Business.Tests.Reports
{
    public class ReportsTimeRangeTests
    {
        /// <summary>
        /// ReportsViewModel.DateFrom counts a range's value back from today as days, except for
        /// Today (start kept) and Custom (both dates kept): every range the time range dialog
        /// returns starts the report list today or earlier.
        /// </summary>
        [Fact]
        public void EveryRangeOfTheDialogStartsTheReportListTodayOrEarlier()
        {
            foreach (var range in new SelectTimeRangeDialogViewModel().TimeRanges)
            {
                Assert.True(range == TimeRangeItem.Today || range == TimeRangeItem.Custom || (int)range >= 0, range.ToString());
            }
        }
    }
}
