/*
 * Binding converter that maps a TrayIconModeType to localized text for three modes, and to a
 * generic undefined text for anything else.
 */
using System;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Converters
{
    using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
    using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
    using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
    using System.Windows;
    using System.Windows.Data;

    /// <summary>
    /// Converts a <see cref="TrayIconModeType"/> to a localized string.
    /// </summary>
    public class TrayIconModeTypeToLocalizedStringConverter : IValueConverter
    {
        #region Method(s)

        /// <inheritdoc/>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The nullable as-cast yields a value only when a boxed TrayIconModeType is passed.
            // Null and other types give an empty nullable and fall through to the default text.
            var mode = (value as TrayIconModeType?);
            if(mode.HasValue)
            {
                switch(mode.Value)
                {
                    case TrayIconModeType.Ever:
                        return ResHelper<Res>.Get("Common.cmbxItemTrayEver");

                    case TrayIconModeType.OnFirstLogon:
                        return ResHelper<Res>.Get("Common.cmbxItemTrayFirstLogin");

                    case TrayIconModeType.Never:
                        return ResHelper<Res>.Get("Common.cmbxItemTrayNever");
                }
            }

            // Reached for non-enum input and for any member other than Ever, OnFirstLogon and
            // Never. The key here is Common.Undef, not the Common.Unknown used for time ranges.
            return ResHelper<Res>.Get("Common.Undef");
        }

        /// <inheritdoc/>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only; converting back throws.
            throw new NotImplementedException();
        }

        #endregion
    }
}
