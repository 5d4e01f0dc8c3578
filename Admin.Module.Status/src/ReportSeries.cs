/*
 * Pairs a statistic type with its dated chart points for one chart series, and turns the type into
 * a localized legend label.
 */
using System.Collections.ObjectModel;
using Dalnolio.AntiVirus.Business.Admin.Controls;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Statistic;
using Dalnolio.AntiVirus.Business.Admin.Module.Status.Resources;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Status
{
    public class ReportSeries
    {
        public ReportStatisticType Type { get; set; }

        public ObservableCollection<DateChartItem> Data { get; set; }

        public string LegendName
        {
            get
            {
                // Types without a case below keep the shared Common.Unknown text from the Controls
                // resources. The three known types use this module's own resources instead.
                string ret = ResHelper<Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res>.Get("Common.Unknown");
                switch (Type)
                {
                    case ReportStatisticType.Infected:
                        ret = ResHelper<Res>.Get("DashboardView.ReportInfected");
                        break;
                    case ReportStatisticType.UpdateError:
                        ret = ResHelper<Res>.Get("DashboardView.ReportError");
                        break;
                    case ReportStatisticType.UpdateRequests:
                        ret = ResHelper<Res>.Get("DashboardView.ReportRequest");
                        break;
                }
                return ret;
            }
        }
    }
}
