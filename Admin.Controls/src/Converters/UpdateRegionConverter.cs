/*
 * Binding converter that turns an UpdateRegion value into the localized region name shown in the
 * server update dialog. It maps each of thirteen listed members to a fixed ServerUpdateDialog
 * resource key and reads that key through ResHelper<Res>.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Controls.Converters
{
    using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
    using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
    using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
    using System;
    using System.Windows.Data;

    /// <summary>
    /// Converts <see cref="UpdateRegion"/> to <see cref="string"/>.
    /// </summary>
    public class UpdateRegionConverter : System.Windows.Data.IValueConverter
    {
        /// <inheritdoc/>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The is-check guards the unboxing cast, so null or values of other types skip the
            // switch rather than throwing.
            if(value is UpdateRegion)
            {
                var updateRegion = (UpdateRegion)value;

                // Resource keys here are not derived from member names; each pairing is written
                // out, so a member's key is found only in its own case. Changing a member or a
                // resource entry means editing that case.
                switch(updateRegion)
                {
                    case UpdateRegion.Europe:
                        return ResHelper<Res>.Get("ServerUpdateDialog.region_europ");

                    case UpdateRegion.SuEastAsia:
                        return ResHelper<Res>.Get("ServerUpdateDialog.region_sueda");

                    case UpdateRegion.NorthAmerica:
                        return ResHelper<Res>.Get("ServerUpdateDialog.region_norda");

                    case UpdateRegion.NorthAmericaAlternative:
                        return ResHelper<Res>.Get("ServerUpdateDialog.region_afrim");

                    case UpdateRegion.Brasil:
                        return ResHelper<Res>.Get("ServerUpdateDialog.region_afrik");

                    case UpdateRegion.AfricaMiddleEastWest:
                        return ResHelper<Res>.Get("ServerUpdateDialog.region_afriw");

                    case UpdateRegion.AfricaMiddleEast:
                        return ResHelper<Res>.Get("ServerUpdateDialog.region_afrin");

                    case UpdateRegion.AfricaMiddleEastOther:
                        return ResHelper<Res>.Get("ServerUpdateDialog.region_afrio");

                    case UpdateRegion.Japan:
                        return ResHelper<Res>.Get("ServerUpdateDialog.region_asjap");

                    case UpdateRegion.China:
                        return ResHelper<Res>.Get("ServerUpdateDialog.region_aschi");

                    case UpdateRegion.OzeaniaAustralia:
                        return ResHelper<Res>.Get("ServerUpdateDialog.region_austr");

                    case UpdateRegion.Korea:
                        return ResHelper<Res>.Get("ServerUpdateDialog.region_asres");

                    case UpdateRegion.India:
                        return ResHelper<Res>.Get("ServerUpdateDialog.region_asind");
                }
            }

            // Unmatched input, including members without a case, yields null rather than a
            // fallback text, so a bound text target receives null and shows nothing.
            return null;
        }

        /// <inheritdoc/>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only; converting back throws.
            throw new NotImplementedException();
        }
    }
}
