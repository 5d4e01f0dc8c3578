using System.Globalization;
using Dalnolio.AntiVirus.Business.Admin.Module.Statistic.Helper;
using Dalnolio.AntiVirus.Business.Admin.Module.Statistic.PresentationModels;
using Xunit;

namespace Dalnolio.AntiVirus.Business.Tests.Statistic
{
    public class HitlistRowTests
    {
        /// <summary>
        /// The sender pie chart's legend gives each component its share of all detections.
        /// </summary>
        [Fact]
        public void SenderLegendGivesCountAndShareOfTheTotal()
        {
            var row = new HitlistSenderViewModel.GridRow { Source = "Guard", Count = 3, TotalCount = 12 };

            Assert.Equal("Guard: 3 (" + 0.25.ToString("P2", CultureInfo.CurrentCulture) + ")", row.LegendLabel);
        }

        /// <summary>
        /// A state column's footer counts the clients where the state holds; false and "not
        /// applicable" (null) are not counted.
        /// </summary>
        [Fact]
        public void StateFooterCountsOnlyTrueValues()
        {
            var values = new object[] { true, false, null, true, "x" };

            Assert.Equal(2, new CountTrueValuesFunction().Calculate(values));
        }
    }
}
