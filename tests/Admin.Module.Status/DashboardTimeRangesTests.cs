/*
 * Checks the time ranges offered by the dashboard. The list must hold nine distinct entries,
 * including the individual and absolute choices. The remaining presets must carry their length in
 * days as their numeric value.
 */
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Module.Status.PresentationModels;
using Xunit;

namespace Dalnolio.AntiVirus.Business.Tests.Status
{
    public class DashboardTimeRangesTests
    {
        /// <summary>
        /// Read once for the whole class from the dashboard's static list.
        /// </summary>
        private static readonly TimeRangeItem[] Offered = DashboardViewModel.TimeRanges.Offered;

        [Fact]
        public void TheDashboardOffersTheRangesItsDateCodeHandlesEachOnce()
        {
            Assert.Equal(Offered.Length, Offered.Distinct().Count());
            // No entry may repeat, and there must be exactly nine: seven presets plus the two
            // special choices.
            Assert.Equal(9, Offered.Length);
            Assert.Contains(TimeRangeItem.Individual, Offered);
            Assert.Contains(TimeRangeItem.Absolute, Offered);
        }

        /// <summary>
        /// The requests' start dates count a preset's value back in days from today.
        /// </summary>
        [Fact]
        public void EachPresetIsItsLengthInDays()
        {
            var presets = Offered.Where(r => r != TimeRangeItem.Individual && r != TimeRangeItem.Absolute);

            // The order counts as well: the presets must run 1, 7, 14, 28, 60, 90, 180 days.
            Assert.Equal(new[] { 1, 7, 14, 28, 60, 90, 180 }, presets.Select(r => (int)r));
        }
    }
}
