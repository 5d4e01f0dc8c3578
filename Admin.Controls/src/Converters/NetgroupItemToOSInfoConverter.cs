/*
 * Turns a NetgroupItem's operating-system fields into display text for bindings, with the
 * converter parameter choosing which field: "Version", "OS", "Platform" or "ServicePackVersion".
 * Convert reads the nullable OS type and architecture and the version, feature-version and
 * service-pack strings from the item. The "Platform" case goes through the public static
 * GetPlatform, which maps an OsType to a localized name via ResHelper and appends " x64" for
 * 64-bit machines. An unrecognized parameter, or an "OS" or "Platform" request without a usable OS
 * type, ends in the localized "Common.Unknown" text. ConvertBack is not supported.
 */
using System;
using System.Collections.Generic;
using System.Windows.Data;
using System.Globalization;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using OsType = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node.OsType;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Converters
{
    /// <summary>
    ///     Converts <see cref="NetgroupItem"/> to an operation system information string
    /// </summary>
    public sealed class NetgroupItemToOSInfoConverter : IValueConverter
    {
        #region methods

        /// <summary>
        /// </summary>
        /// <param name="os"></param>
        /// <param name="arch"></param>
        /// <returns></returns>
        public static string GetPlatform(OsType os, OsArchitecture arch)
        {
            // Each Windows and Linux case appends " x64" only when arch is exactly X64, and any
            // other architecture adds nothing. For example, Win10 with X64 gives the
            // Common.OSInfo_PlatWin10 text followed by " x64".
            switch (os)
            {
                // Win95 is shown with the generic unknown-Windows platform text rather than a key
                // of its own.
                case OsType.Win95:
                    return ResHelper<Resources.Res>.Get("Common.OSInfo_PlatWinUnknown") + (arch == OsArchitecture.X64 ? " x64" : string.Empty);
                case OsType.Win2000:
                    return ResHelper<Resources.Res>.Get("Common.OSInfo_Plat2000") + (arch == OsArchitecture.X64 ? " x64" : string.Empty);
                case OsType.WinXPHome:
                    return ResHelper<Resources.Res>.Get("Common.OSInfo_PlatXPHome") + (arch == OsArchitecture.X64 ? " x64" : string.Empty);
                case OsType.WinXpProf:
                    return ResHelper<Resources.Res>.Get("Common.OSInfo_PlatXPProf") + (arch == OsArchitecture.X64 ? " x64" : string.Empty);
                case OsType.WinVista:
                    return ResHelper<Resources.Res>.Get("Common.OSInfo_PlatVista") + (arch == OsArchitecture.X64 ? " x64" : string.Empty);
                case OsType.Win7:
                    return ResHelper<Resources.Res>.Get("Common.OSInfo_PlatWin7") + (arch == OsArchitecture.X64 ? " x64" : string.Empty);
                case OsType.Win8:
                    return ResHelper<Resources.Res>.Get("Common.OSInfo_PlatWin8") + (arch == OsArchitecture.X64 ? " x64" : string.Empty);
                case OsType.Win8_1:
                    return ResHelper<Resources.Res>.Get("Common.OSInfo_PlatWin8_1") + (arch == OsArchitecture.X64 ? " x64" : string.Empty);
                case OsType.Win10:
                    return ResHelper<Resources.Res>.Get("Common.OSInfo_PlatWin10") + (arch == OsArchitecture.X64 ? " x64" : string.Empty);
                case OsType.Win11:
                    return ResHelper<Resources.Res>.Get("Common.OSInfo_PlatWin11") + (arch == OsArchitecture.X64 ? " x64" : string.Empty);
                case OsType.WinServerUnknown:
                    return ResHelper<Resources.Res>.Get("Common.OSInfo_PlatWinServerUnknown") + (arch == OsArchitecture.X64 ? " x64" : string.Empty);
                case OsType.Win2003:
                    return ResHelper<Resources.Res>.Get("Common.OSInfo_Plat2003") + (arch == OsArchitecture.X64 ? " x64" : string.Empty);
                case OsType.Win2008:
                    return ResHelper<Resources.Res>.Get("Common.OSInfo_PlatWin2008") + (arch == OsArchitecture.X64 ? " x64" : string.Empty);
                case OsType.Win2008R2:
                    return ResHelper<Resources.Res>.Get("Common.OSInfo_PlatWin2008R2") + (arch == OsArchitecture.X64 ? " x64" : string.Empty);
                case OsType.Win2012:
                    return ResHelper<Resources.Res>.Get("Common.OSInfo_PlatWin2012") + (arch == OsArchitecture.X64 ? " x64" : string.Empty);
                case OsType.Win2012R2:
                    return ResHelper<Resources.Res>.Get("Common.OSInfo_PlatWin2012R2") + (arch == OsArchitecture.X64 ? " x64" : string.Empty);
                case OsType.Win2016:
                    return ResHelper<Resources.Res>.Get("Common.OSInfo_PlatWin2016") + (arch == OsArchitecture.X64 ? " x64" : string.Empty);
                case OsType.Win2019:
                    return ResHelper<Resources.Res>.Get("Common.OSInfo_PlatWin2019") + (arch == OsArchitecture.X64 ? " x64" : string.Empty);
                case OsType.Win2022:
                    return ResHelper<Resources.Res>.Get("Common.OSInfo_PlatWin2022") + (arch == OsArchitecture.X64 ? " x64" : string.Empty);
                case OsType.Win2025:
                    return ResHelper<Resources.Res>.Get("Common.OSInfo_PlatWin2025") + (arch == OsArchitecture.X64 ? " x64" : string.Empty);
                case OsType.WinHomeServer:
                    return ResHelper<Resources.Res>.Get("Common.OSInfo_HomeServer") + (arch == OsArchitecture.X64 ? " x64" : string.Empty);
                case OsType.Linux:
                    return ResHelper<Resources.Res>.Get("Common.OSInfo_PlatLinux") + (arch == OsArchitecture.X64 ? " x64" : string.Empty);
                case OsType.LinuxFileServerG:
                    return ResHelper<Resources.Res>.Get("Common.OSInfo_LinuxFileServer") + (arch == OsArchitecture.X64 ? " x64" : string.Empty);
                // Mac is the only mapped type that ignores the architecture and never gets the "
                // x64" suffix.
                case OsType.Mac:
                    return ResHelper<Resources.Res>.Get("Common.OSInfo_PlatMac");
                // OsType values without a case here, including Unknown, give an empty string
                // rather than the Unknown text that Convert uses.
                default:
                    return string.Empty;
            }
        }

        #endregion

        #region IValueConverter Members

        /// <summary>
        ///     Returns the operation system information string
        /// </summary>
        /// <param name="value"><see cref="NetgroupItem"/></param>
        /// <param name="Version">parameter = "Version""</param>
        /// <param name="OS">parameter = "OS""</param>
        /// <param name="Platform">parameter = "Platform""</param>
        /// <param name="ServicePackVersion">parameter = "ServicePackVersion""</param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>operation system information string </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or non-NetgroupItem value returns null before the parameter is examined.
            NetgroupItem item = value as NetgroupItem;

            if (item == null)
                return null;

            // A null or unrecognized parameter matches no case and drops through to the final
            // Unknown text.
            switch (parameter as string)
            {
                // OsVersion is returned as stored, without localization or a fallback.
                case "Version":
                    return item.OsVersion;
                case "OS":
                    // Server editions, including WinHomeServer and LinuxFileServerG, get the
                    // localized server label. Any other known type except Unknown is labelled a
                    // workstation.
                    if (item.OsType.HasValue &&
                        (item.OsType.Value == OsType.WinHomeServer ||
                         item.OsType.Value == OsType.Win2003 ||
                         item.OsType.Value == OsType.Win2008 ||
                         item.OsType.Value == OsType.Win2008R2 ||
                         item.OsType.Value == OsType.Win2012 ||
                         item.OsType.Value == OsType.Win2012R2 ||
                         item.OsType.Value == OsType.Win2016 ||
                         item.OsType.Value == OsType.Win2019 ||
                         item.OsType.Value == OsType.Win2022 ||
                         item.OsType.Value == OsType.Win2025 ||
                         item.OsType.Value == OsType.WinServerUnknown ||
                         item.OsType.Value == OsType.LinuxFileServerG))
                        return ResHelper<Resources.Res>.Get("Common.OSInfo_Server");
                    else if (item.OsType.HasValue && item.OsType.Value != OsType.Unknown)
                        return ResHelper<Resources.Res>.Get("Common.OSInfo_Workstation");
                    // Reached when OsType is null or Unknown; the break leads to the Unknown text.
                    break;
                case "Platform":
                    // Only the presence of an OS type is required; the architecture may be
                    // missing.
                    if (item.OsType.HasValue)
                    {
                        // A null architecture is passed as the enum's default value by
                        // GetValueOrDefault, so the platform name is still resolved. A type that
                        // GetPlatform does not map returns an empty string here, not the Unknown
                        // text.
                        return GetPlatform(item.OsType.Value, item.OsArchitecture.GetValueOrDefault());
                    }
                    // Only a null OsType reaches this break.
                    break;
                case "ServicePackVersion":

                    // A non-blank feature version with FoundMatchingFeatureVersion true skips to
                    // the else branch and is returned as is, so "22H2" stays "22H2". A blank
                    // feature version, or one without a match, is decided by the inner branch.
                    if (string.IsNullOrWhiteSpace(item.OsFeatureVersion)||!item.FoundMatchingFeatureVersion)
                    {
                        // Inside the outer branch this test is true only when the feature version
                        // is blank, because the non-blank, matched case was already sent to the
                        // outer else.
                        if (string.IsNullOrWhiteSpace(item.OsFeatureVersion)||item.FoundMatchingFeatureVersion)
                        {
                            // An empty service pack gives an empty string. Otherwise the
                            // "{ServicePack}" token inside it is replaced by the localized
                            // service-pack word, so "{ServicePack} 1" becomes that word followed
                            // by " 1".
                            if (string.IsNullOrEmpty(item.OsServicePack))
                                return string.Empty;
                            else
                                return item.OsServicePack.Replace("{ServicePack}", ResHelper<Resources.Res>.Get("Common.OSInfo_SP"));
                        }
                        else
                        {
                            // A non-blank feature version without a match is followed by the
                            // localized build-number label in parentheses, for example "22H2 (" +
                            // label + ")".
                            return item.OsFeatureVersion + " (" + ResHelper<Resources.Res>.Get("Common.Buildnumber") + ")";
                        }
                    }
                    else
                    {
                        // A non-blank feature version that found a match is shown alone, without
                        // the build-number label or service pack.
                        return item.OsFeatureVersion;
                    }
            }

            // Shared fallback for the "OS" and "Platform" breaks and for parameters that match no
            // case.
            return ResHelper<Resources.Res>.Get("Common.Unknown");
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
            // Conversion is one-way, so a binding that writes back raises NotImplementedException.
            throw new NotImplementedException();
        }

        #endregion
    }
}
