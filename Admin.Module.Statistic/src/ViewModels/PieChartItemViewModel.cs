using System.Globalization;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Statistic.ViewModels
{
    /// <summary>
    /// One slice of a client state pie chart: how many of all rows hold this state.
    /// </summary>
    public class PieChartItemViewModel
    {
        private readonly string _title;
        private readonly int _count;
        private readonly int _total;

        public PieChartItemViewModel(string title, int count, int total)
        {
            _title = title;
            _count = count;
            _total = total;
        }

        /// <summary>
        /// The size of the slice.
        /// </summary>
        public double Value
        {
            get { return _count; }
        }

        /// <summary>
        /// For example "Enabled: 6 (60.00 %)" for 6 of 10 rows; an empty table shows 0 %.
        /// </summary>
        public string LegendLabel
        {
            get { return string.Format(CultureInfo.CurrentCulture, "{0}: {1} ({2:P2})", _title, _count, _total > 0 ? (double) _count / _total : 0d); }
        }
    }
}
