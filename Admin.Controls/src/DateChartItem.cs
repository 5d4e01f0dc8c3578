using System;

namespace Dalnolio.AntiVirus.Business.Admin.Controls
{
    /// <summary>
    /// Representing bound to the chart typically containing Date and count
    /// </summary>
    public class DateChartItem
    {
        /// <summary>
        /// Count for this item
        /// </summary>
        public int Count { get; set; }

        /// <summary>
        /// Date of this item
        /// </summary>
        public DateTime Date { get; set; }
    }
}
