using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Xunit;

namespace Dalnolio.AntiVirus.Business.Tests.Statistic
{
    public class HitlistTimeRangeTests
    {
        /// <summary>
        /// The virus, sender and client hit lists keep the chosen dates for their own two ranges
        /// (All/From, Range/NoTime, Custom/History) and give every other range the start that
        /// DateTimeHelper counts, none for a range without a day count: the dialog's free ranges
        /// are ranges that every hit list keeps.
        /// </summary>
        [Fact]
        public void TheDialogsFreeRangesKeepTheirDatesInEveryHitList()
        {
            var free = new SelectTimeRangeDialogViewModel().TimeRanges.Where(r => (int)r < 0).ToList();

            Assert.Contains(TimeRangeItem.FreeDateRange, free);
            foreach (var range in free)
            {
                Assert.Contains(range, new[] { TimeRangeItem.All, TimeRangeItem.From });
                Assert.Contains(range, new[] { TimeRangeItem.Range, TimeRangeItem.NoTime });
                Assert.Contains(range, new[] { TimeRangeItem.Custom, TimeRangeItem.History });
            }
        }
    }
}
