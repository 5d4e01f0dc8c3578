/*
 * Turns the access of a device control rule or exception into localized text. There are two
 * overloads: one for the access of a device class, one for the access of an exception. Both use
 * the same four resource keys: read-write, read-only, write-only and blocked. Any value with no
 * case, null included, gives an empty string, so callers never get null.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.Resources;
using Access = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabClientdevice.Access;

namespace Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.Converters
{
    /// <summary>
    /// Display text of the access a device rule grants.
    /// </summary>
    public static class AccessToLocalizedStringConverter
    {
        /// <summary>
        /// Access of a device class. Null (not defined for every selected client) gives an empty
        /// text.
        /// </summary>
        public static string Convert(Access? access)
        {
            switch (access)
            {
                case Access.AllowAll:
                    return ResHelper<Res>.Get("DeviceControlView.ReadWrite");
                // Rule values name what is denied, so they map to what stays allowed: DenyRead
                // shows the write-only text and DenyWrite the read-only text.
                case Access.DenyRead:
                    return ResHelper<Res>.Get("DeviceControlView.WriteOnly");
                case Access.DenyWrite:
                    return ResHelper<Res>.Get("DeviceControlView.ReadOnly");
                case Access.DenyBoth:
                    return ResHelper<Res>.Get("DeviceControlView.Blocked");
                default:
                    // Also reached by values outside the four named ones.
                    return string.Empty;
            }
        }

        /// <summary>
        /// Access of a device exception.
        /// </summary>
        public static string Convert(ClientDeviceWhitelistAccess access)
        {
            // Exception values name the access granted, so READ_ONLY and WRITE_ONLY map directly,
            // unlike the Deny values above.
            switch (access)
            {
                case ClientDeviceWhitelistAccess.READ_WRITE:
                    return ResHelper<Res>.Get("DeviceControlView.ReadWrite");
                case ClientDeviceWhitelistAccess.READ_ONLY:
                    return ResHelper<Res>.Get("DeviceControlView.ReadOnly");
                case ClientDeviceWhitelistAccess.WRITE_ONLY:
                    return ResHelper<Res>.Get("DeviceControlView.WriteOnly");
                case ClientDeviceWhitelistAccess.Blocked:
                    return ResHelper<Res>.Get("DeviceControlView.Blocked");
                default:
                    // Any value without a case gives an empty text here too.
                    return string.Empty;
            }
        }
    }
}
