/*
 * Shows a firewall protocol from its integer code. Named protocols show their enum member name,
 * the combined TCP_UDP value shows "TCP/UDP", and anything else shows an empty string.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using static Server.Infrastructure.Models.TabPolicy;

    public class ProtocolToStringConverter : IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // Only a boxed int passes this check. A value already boxed as a Protocol fails the
            // check and shows as empty.
            if (value is int)
                switch ((Protocol)value)
                {
                    case Protocol.UDP:
                    case Protocol.TCP:
                    case Protocol.ICMP:
                    case Protocol.DNS:
                    case Protocol.POP3:
                    case Protocol.SMTP:
                    case Protocol.HTTP:
                        // Enum.GetName returns the member's identifier, so Protocol.HTTP shows as
                        // "HTTP".
                        return Enum.GetName(typeof(Protocol), ((Protocol)value));

                    case Protocol.TCP_UDP:
                        return "TCP/UDP";
                }
            return String.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
