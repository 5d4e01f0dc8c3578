/*
 * Turns a firewall policy direction into localized incoming or outgoing text. Any other input,
 * including null, ends up as the shared "unknown" label.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using Business.Admin.Controls.Helpers;
    using Resources;
    using static Server.Infrastructure.Models.TabPolicy;


    public class DirectionToStringConverter : IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // The default branch catches a Direction that matches neither In nor Out. The final
            // return catches input that is not a Direction, including null.
            if (value is Direction)
                switch ((Direction)value)
                {
                    case Direction.In: return ResHelper<Res>.Get("BlockedApplicationFirewallDialog.Incoming");
                    case Direction.Out: return ResHelper<Res>.Get("BlockedApplicationFirewallDialog.Outgoing");
                    // The unknown label is read from the shared controls resources, while the two
                    // direction labels come from this module's own Res.
                    default: return ResHelper<Controls.Resources.Res>.Get("Common.Unknown");
                }
            return ResHelper<Controls.Resources.Res>.Get("Common.Unknown");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
