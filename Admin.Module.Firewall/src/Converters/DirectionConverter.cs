/*
 * Turns a rule's TabPolicy.Direction value into localized text looked up under RuleSetsView keys,
 * for one-way bindings. ConvertBack throws NotImplementedException.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Firewall.Converters
{
    /// <summary>
    /// Gives the localized text of a rule's direction, the same text as
    /// FirewallRuleViewModel.DirectionString; any other value gives an empty string.
    /// </summary>
    public class DirectionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is TabPolicy.Direction)
            {
                // This unboxing is reached only after the is check, so null never gets here.
                switch ((TabPolicy.Direction)value)
                {
                    case TabPolicy.Direction.In:
                        return ResHelper<Resources.Res>.Get("RuleSetsView.In");
                    case TabPolicy.Direction.Out:
                        return ResHelper<Resources.Res>.Get("RuleSetsView.Out");
                    // InOut has its own resource text rather than a combination of the In and Out
                    // texts.
                    case TabPolicy.Direction.InOut:
                        return ResHelper<Resources.Res>.Get("RuleSetsView.InOut");
                }
            }
            // Also reached by a Direction member without a case here, since the switch has no
            // default.
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
