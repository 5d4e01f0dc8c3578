using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Data;
using Dalnolio.AntiVirus.Business.Admin.Controls.Converters;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Module.Firewall.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Module.Firewall.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Firewall.Converters
{
    /// <seealso cref="System.Windows.Data.IValueConverter" />
    public class PolicyToDetailsTextConverter : IValueConverter
    {
        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is FirewallRuleViewModel)
            {
                var sb = new StringBuilder();

                var fwRule = value as FirewallRuleViewModel;
                sb.AppendLine(ResHelper<Resources.Res>.Get("RuleSetsView.lblDeatilDirection") + new DirectionConverter().Convert(fwRule.Direction, null, "text", null));
                sb.AppendLine(ResHelper<Resources.Res>.Get("RuleSetsView.lblDetailAccess") + new AccessConverter().Convert(fwRule.Access, null, "text", null));
                // Protocol, application and port lines are written only when UseCase includes the
                // Network flag. Other rules show just direction and access.
                if ((fwRule.UseCase & FwUseCase.Network) == FwUseCase.Network)
                {
                    sb.AppendLine(ResHelper<Resources.Res>.Get("RuleSetsView.lblDetailProtocol") + fwRule.Protocol.ConvertToString());

                    if (fwRule.ApplicationNames != null && fwRule.ApplicationNames.Any())
                    {
                        // At most three application names are listed, and ", ..." is added when
                        // there are more, so five names give "a, b, c, ...". The null check must
                        // come first, because Any() on a null list throws.
                        sb.Append(ResHelper<Resources.Res>.Get("RuleSetsView.lblDetailApplication") + fwRule.ApplicationNames.Take(3).Select(p => FileNameConverter.Convert(p)).Join(", ", false));
                        if (fwRule.ApplicationNames.Count > 3)
                        {
                            sb.Append(", ...");
                        }
                        sb.AppendLine();
                    }
                    if (fwRule.ReferenceApplications != null && fwRule.ReferenceApplications.Any())
                    {
                        // Same three-name limit and ", ..." marker as the application line.
                        sb.Append(ResHelper<Resources.Res>.Get("RuleSetsView.lblDetailApplicationStartFrom") + fwRule.ReferenceApplications.Take(3).Select(p => FileNameConverter.Convert(p)).Join(", ", false));
                        if (fwRule.ReferenceApplications.Count > 3)
                        {
                            sb.Append(", ...");
                        }
                        sb.AppendLine();
                    }
                    // The port line gets no trailing newline, so it is always the last line of the
                    // text.
                    sb.Append(ResHelper<Resources.Res>.Get("RuleSetsView.lblDetailPorts"));
                    // A null port map, or any entry keyed -1, means all ports. The -1 wins even
                    // when other ports are listed beside it.
                    if ((fwRule.StartEndPort == null) || fwRule.StartEndPort.Any(kv => kv.Key == -1))
                    {
                        sb.Append(ResHelper<Resources.Res>.Get("RuleSetsView.All"));
                    }
                    else
                    {
                        int index = 0;
                        foreach (var item in fwRule.StartEndPort)
                        {
                            // The separator goes before every entry except the first.
                            if (index++ > 0)
                            {
                                sb.Append(", ");
                            }
                            sb.Append(item.Key);
                            // A positive Value marks the end of a range. Zero or less shows the
                            // key as a single port. Entries {80, 0} and {1000, 2000} give "80,
                            // 1000 - 2000".
                            if (item.Value > 0)
                            {
                                sb.Append(" - " + item.Value.ToString());
                            }
                        }
                    }
                }

                return sb.ToString();
            }
            // Any value that is not a rule view model, including null, yields null.
            return null;
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        /// <exception cref="System.NotImplementedException"></exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
