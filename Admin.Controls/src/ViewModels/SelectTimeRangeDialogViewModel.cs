using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    /// <summary>
    /// Holds the chosen time range and, for a free range, its start and end. The callers set all
    /// three before the dialog shows and read them back on commit.
    /// </summary>
    [Export(typeof(ISelectTimeRangeDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class SelectTimeRangeDialogViewModel : ViewModel, ISelectTimeRangeDialogViewModel
    {
        /// <summary>
        /// The ranges offered in the dialog. NoTimeLimit keeps both chosen dates and FreeDateRange
        /// the chosen start up to today (TimeRangeItem's Manually and OnlyStart).
        /// </summary>
        public IEnumerable<TimeRangeItem> TimeRanges { get; } = new[]
        {
            TimeRangeItem.NoTimeLimit,
            TimeRangeItem.Last3Days,
            TimeRangeItem.Last7Days,
            TimeRangeItem.Last2Weeks,
            TimeRangeItem.Last4Weeks,
            TimeRangeItem.Last3Months,
            TimeRangeItem.Last6Months,
            TimeRangeItem.FreeDateRange
        };

        public TimeRangeItem TimeRangeType
        {
            get { return GetValue("TimeRangeType", TimeRangeItem.NoTimeLimit); }
            set { SetValue("TimeRangeType", value); }
        }

        public DateTime? DateFrom
        {
            get { return GetValue<DateTime?>("DateFrom", null); }
            set { SetValue("DateFrom", value); }
        }

        public DateTime? DateTo
        {
            get { return GetValue<DateTime?>("DateTo", null); }
            set { SetValue("DateTo", value); }
        }

        /// <summary>
        /// A range is valid unless its start lies after its end.
        /// </summary>
        public bool IsValid()
        {
            return !DateFrom.HasValue || !DateTo.HasValue || DateFrom.Value <= DateTo.Value;
        }
    }
}
