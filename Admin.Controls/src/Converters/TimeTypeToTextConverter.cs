/*
 * Binding converter that turns a TimeRangeItem value into its localized display text. It maps each
 * enum member to a fixed resource key and looks that key up through ResHelper<Res>.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using System;
using System.Windows.Data;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Converters
{
    public class TimeTypeToTextConverter : IValueConverter
    {
        #region Method(s)

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The type check comes before the unboxing cast, so null or a value of another type
            // skips the switch instead of throwing.
            if (value is TimeRangeItem)
            {
                var range = (TimeRangeItem)value;

                // Ten members have keys here, and each key is the member name prefixed with
                // Common.TimeRangeItem. A new member needs both a case and a matching resource
                // entry.
                switch (range)
                {
                    case TimeRangeItem.Manually:
                        return ResHelper<Res>.Get("Common.TimeRangeItemManually");

                    case TimeRangeItem.OnlyStart:
                        return ResHelper<Res>.Get("Common.TimeRangeItemOnlyStart");

                    case TimeRangeItem.Last3Days:
                        return ResHelper<Res>.Get("Common.TimeRangeItemLast3Days");

                    case TimeRangeItem.Last7Days:
                        return ResHelper<Res>.Get("Common.TimeRangeItemLast7Days");

                    case TimeRangeItem.Last2Weeks:
                        return ResHelper<Res>.Get("Common.TimeRangeItemLast2Weeks");

                    case TimeRangeItem.Last3Weeks:
                        return ResHelper<Res>.Get("Common.TimeRangeItemLast3Weeks");

                    case TimeRangeItem.Last4Weeks:
                        return ResHelper<Res>.Get("Common.TimeRangeItemLast4Weeks");

                    case TimeRangeItem.Last2Months:
                        return ResHelper<Res>.Get("Common.TimeRangeItemLast2Months");

                    case TimeRangeItem.Last3Months:
                        return ResHelper<Res>.Get("Common.TimeRangeItemLast3Months");

                    case TimeRangeItem.Last6Months:
                        return ResHelper<Res>.Get("Common.TimeRangeItemLast6Months");
                }
            }

            // Any input not matched above, including enum members without a case, gets the
            // Common.Unknown text rather than null.
            return ResHelper<Res>.Get("Common.Unknown");
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only; converting back throws.
            throw new NotImplementedException();
        }

        #endregion
    }
}
