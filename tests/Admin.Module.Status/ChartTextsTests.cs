/*
 * Checks the texts that the dashboard charts build. The report series legend names one of three
 * statistic types and falls back to a common text for any other value. The connection pie slice
 * tooltip gives a client state with its count. An unknown state makes the description throw.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Statistic;
using Dalnolio.AntiVirus.Business.Admin.Module.Status;
using Dalnolio.AntiVirus.Business.Admin.Module.Status.PresentationModels;
using Xunit;
using ControlsRes = Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res;

namespace Dalnolio.AntiVirus.Business.Tests.Status
{
    public class ChartTextsTests
    {
        public ChartTextsTests()
        {
            // xUnit creates a new instance for every test, so this call runs before each one. The
            // expected strings below are the resource key names.
            StatusTexts.Use();
        }

        [Theory]
        [InlineData(ReportStatisticType.Infected, "DashboardView.ReportInfected")]
        [InlineData(ReportStatisticType.UpdateError, "DashboardView.ReportError")]
        [InlineData(ReportStatisticType.UpdateRequests, "DashboardView.ReportRequest")]
        public void EachStatisticTypeIsNamedFromTheDashboardTexts(ReportStatisticType type, string legend)
        {
            // Each statistic type is mapped to its own dashboard text key. An unmapped type falls
            // through to the common text checked next.
            Assert.Equal(legend, new ReportSeries { Type = type }.LegendName);
        }

        [Fact]
        public void AnotherTypeKeepsTheCommonUnknownText()
        {
            // 99 is outside the enum on purpose. The expected text is read through the same
            // ResHelper, so the test holds in any language.
            Assert.Equal(ResHelper<ControlsRes>.Get("Common.Unknown"), new ReportSeries { Type = (ReportStatisticType)99 }.LegendName);
        }

        [Fact]
        public void ConnectionSliceToolTipGivesStateAndCount()
        {
            var item = new ClientStateItem { Type = ClientStateItemType.Online, Count = 5 };

            // Format: state text, colon, count, then the clients text. For Online with 5 this
            // gives "DashboardView.Online: 5 DashboardView.Clients".
            Assert.Equal("DashboardView.Online: 5 DashboardView.Clients", item.ToolTip);
        }

        [Fact]
        public void ConnectionSliceOfAnUnknownStateThrows()
        {
            var item = new ClientStateItem { Type = (ClientStateItemType)99 };

            // The lambda returns the property, so its getter runs inside Assert.Throws.
            Assert.Throws<System.ArgumentOutOfRangeException>(() => item.Description);
        }
    }
}
