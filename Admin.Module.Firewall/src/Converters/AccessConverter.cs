/*
 * Turns a rule's TabPolicy.Access value into localized text for one-way WPF bindings. ConvertBack
 * throws NotImplementedException, so a two-way binding can't write a value back.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Firewall.Converters
{
    /// <summary>
    /// Gives the localized text of a rule's access, the same text as
    /// FirewallRuleViewModel.AccessString; any other value gives an empty string.
    /// </summary>
    public class AccessConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is TabPolicy.Access)
            {
                // The is check above rules out null and other types before this unboxing cast.
                switch ((TabPolicy.Access)value)
                {
                    case TabPolicy.Access.Deny:
                        return ResHelper<Resources.Res>.Get("RuleSetsView.Deny");
                    case TabPolicy.Access.Allow:
                        return ResHelper<Resources.Res>.Get("RuleSetsView.Allow");
                }
            }
            // Also reached by any Access member besides Deny and Allow, since the switch has no
            // default case.
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
