/*
 * Picks the glyph shown for a client or group node in WPF bindings. Convert accepts only the
 * "icon" parameter and a ClientItemViewModel or ClientTreeItemViewModel, reads the node type, OS
 * string and battery status from it, and passes them to ConvertTypeToIcon. That method maps each
 * NetgroupType to a named application resource and hands Windows agents to GetWindowsAgentIcon,
 * which splits them into server, desktop and notebook glyphs. Every glyph is looked up through
 * Application.Current.FindResource, which raises an exception for a missing key, so each key must
 * exist in the application's resources when a binding is evaluated. Conversion is one-way.
 */
using System;
using System.Linq;
using System.Windows.Data;
using System.Globalization;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;
using System.Windows;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Converters
{
    /// <summary>
    ///     Converts a <see cref="NetgroupType"/> to an image.
    /// </summary>
    public class ClientNodeTypeToImageConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        ///     Returns an image according to the specified <see cref="NetgroupType"/>
        /// </summary>
        /// <remarks>
        ///     To convert a command pass "icon" with the converter parameter
        /// </remarks>
        /// <param name="value"><see cref="ClientItemViewModel"/> or <see cref="ClientTreeItemViewModel"/></param>
        /// <param name="targetType">not used</param>
        /// <param name="parameter">"icon" required</param>
        /// <param name="culture">not used</param>
        /// <returns>an image based on the specified <see cref="NetgroupType"/></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A non-string parameter, including null, skips all lookups and ends at the null
            // return below.
            var parameterString = parameter as string;
            if (parameterString != null)
            {
                // The comparison ignores case, so "Icon" or "ICON" written in XAML also selects
                // the icon path.
                if (parameterString.Equals("icon", StringComparison.OrdinalIgnoreCase))
                {
                    // ClientItemViewModel is tried first; an object that is neither view model
                    // type falls through to the null return.
                    ClientItemViewModel item = value as ClientItemViewModel;
                    if (item != null)
                    {
                        return ConvertTypeToIcon(item.Type, item.OSString, item.BatteryStatus);
                    }
                    else
                    {
                        // The same three properties are read from the tree view model, so both
                        // view models get the same glyph for the same data.
                        ClientTreeItemViewModel treeItem = value as ClientTreeItemViewModel;
                        if (treeItem != null)
                        {
                            return ConvertTypeToIcon(treeItem.Type, treeItem.OSString, treeItem.BatteryStatus);
                        }

                    }
                }
            }

            // Null is returned for a wrong parameter or an unsupported value type, leaving the
            // bound target without an image.
            return null;
        }

        /// <summary>
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns null rather than throwing; no node type is rebuilt from an image.
            return null;
        }

        /// <summary>
        /// With the default arguments, an empty OS string and Unknown battery, a Windows agent gets
        /// the desktop glyph: "" does not contain "server", and Unknown falls into the desktop
        /// case.
        /// </summary>
        private static object ConvertTypeToIcon(NetgroupType type, string ossString = "",BatteryStatus batteryStatus = BatteryStatus.Unknown)
        {
            // Several types share one glyph; for example Customer, all the sub-tenant templates
            // and both virtual group kinds map to the protection-folder resource.
            switch (type)
            {
                case NetgroupType.Customer:
                case NetgroupType.SubTenant:
                case NetgroupType.SubTenantTemplateLHog:
                case NetgroupType.SubTenantTemplateLData:
                case NetgroupType.SubTenantTemplateStandard:
                case NetgroupType.SubTenantTemplateSubserver:
                case NetgroupType.VirtualGroup:
                case NetgroupType.RolePermissionTreeVirtualGroup:
                    return Application.Current.FindResource("Vellenia-Glyph-Protectionfolder");
                case NetgroupType.PseudoCustomer:
                    return Application.Current.FindResource("Vellenia-Glyph-Tenantfolder");
                case NetgroupType.Netgroup:
                case NetgroupType.SubGroup:
                    return Application.Current.FindResource("Vellenia-Glyph-Addgroup");
                case NetgroupType.SubGroupNew:
                    return Application.Current.FindResource("Vellenia-Glyph-Lfgroup");
                case NetgroupType.WindowsAgent:
                    return GetWindowsAgentIcon(ossString, batteryStatus);
                case NetgroupType.WindowsLightAgent:
                    return Application.Current.FindResource("Vellenia-Glyph-Winlightagent");
                case NetgroupType.LinuxAgent:
                    return Application.Current.FindResource("Vellenia-Glyph-Linux");
                case NetgroupType.LinuxMailGW:
                    return Application.Current.FindResource("Vellenia-Glyph-Linuxmailgateway");
                case NetgroupType.LinuxHTTPGW:
                    return Application.Current.FindResource("Vellenia-Glyph-Linuxwebgateway");
                case NetgroupType.LinuxLightAgent:
                    return Application.Current.FindResource("Vellenia-Glyph-Linuxlightagent");
                case NetgroupType.HomeServer:
                // Unknown is grouped with HomeServer and gets the server glyph, not the
                // question-mark glyph used by the default branch.
                case NetgroupType.Unknown:
                    return Application.Current.FindResource("Vellenia-Glyph-Server");
                case NetgroupType.Secureserver:
                    return Application.Current.FindResource("Vellenia-Glyph-Secureserver");
                case NetgroupType.Subserver:
                    return Application.Current.FindResource("Vellenia-Glyph-Subserver");
                case NetgroupType.Exchange:
                    return Application.Current.FindResource("Vellenia-Glyph-Exserver");
                case NetgroupType.RootDomain:
                case NetgroupType.WorkgroupDomain:
                    return Application.Current.FindResource("Vellenia-Glyph-Network");
                case NetgroupType.MacAgent:
                    return Application.Current.FindResource("Vellenia-Glyph-OSX");
                case NetgroupType.RssFolder:
                    return Application.Current.FindResource("Vellenia-Glyph-Rssfolder");
                case NetgroupType.LinuxRemoteScanServer:
                    return Application.Current.FindResource("Vellenia-Glyph-Linuxremotescanserver");
                // Any NetgroupType value not named in a case above falls back to the question-mark
                // glyph.
                default:
                    return Application.Current.FindResource("Vellenia-Glyph-Question");
            }
        }

        /// <summary>
        /// The checks run in order: the OS string decides first, and the battery status is
        /// consulted only when it does not match.
        /// </summary>
        private static object GetWindowsAgentIcon(string ossString, BatteryStatus batteryStatus)
        {
            // A match anywhere in the string, in any case, wins over the battery check; "Windows
            // Server 2019" gives the server glyph even when a battery is reported.
            if (ossString.Contains("server", StringComparison.OrdinalIgnoreCase))
            {
                return Application.Current.FindResource("Vellenia-Glyph-Windowsserver");
            }
            // Unknown and NoBattery both lead to the desktop glyph.
            switch (batteryStatus)
            {
                case BatteryStatus.Unknown:
                case BatteryStatus.NoBattery:
                    return Application.Current.FindResource("Vellenia-Glyph-Windowsdesktop");
            }
            // Every BatteryStatus other than Unknown and NoBattery selects the notebook glyph.
            return Application.Current.FindResource("Vellenia-Glyph-Windowsnotebook");
        }

        #endregion
    }
}
