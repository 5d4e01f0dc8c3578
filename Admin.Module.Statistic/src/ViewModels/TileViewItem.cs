using System.Collections.Generic;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Statistic.ViewModels
{
    /// <summary>
    /// One tile of the clients page in pie chart mode: a state's name and its slices.
    /// </summary>
    public class TileViewItem
    {
        public TileViewItem(string header, IEnumerable<PieChartItemViewModel> series)
        {
            Header = header;
            Series = series;
        }

        public string Header { get; private set; }

        public IEnumerable<PieChartItemViewModel> Series { get; private set; }
    }
}
