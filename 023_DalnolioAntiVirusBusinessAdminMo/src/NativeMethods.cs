using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager
{
    /// <summary>
    /// A stand-in for the console's native helper library (a 32-bit and a 64-bit build with the same
    /// exports), which is not part of this source: it lists no devices of this machine, and reads the
    /// signer of a file's Authenticode signature through the framework.
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// Lists the devices of the given bus and device type and returns how many there are; they
        /// are then read by index with GetDeviceInfo.
        /// </summary>
        internal static uint QueryDevices(TabDevice.BusType busType, TabDevice.Type deviceType) => 0;

        internal static uint QueryDevices64(TabDevice.BusType busType, TabDevice.Type deviceType) => QueryDevices(busType, deviceType);

        /// <summary>
        /// Writes the fields of device nr, one per line, into buffer, at most size characters.
        /// </summary>
        internal static int GetDeviceInfo(uint nr, StringBuilder buffer, int size) => 0;

        internal static int GetDeviceInfo64(uint nr, StringBuilder buffer, int size) => GetDeviceInfo(nr, buffer, size);

        /// <summary>
        /// Writes the signer of the file's signature into buffer, at most size characters; an
        /// unsigned file leaves it empty.
        /// </summary>
        internal static int GetSigner(string path, StringBuilder buffer, int size)
        {
            try
            {
                var signer = new X509Certificate2(X509Certificate.CreateFromSignedFile(path)).GetNameInfo(X509NameType.SimpleName, false);
                buffer.Append(signer.Length > size ? signer.Substring(0, size) : signer);
            }
            catch (CryptographicException)
            {
                // Unsigned or unreadable: no signer.
            }
            return buffer.Length;
        }

        internal static int GetSigner64(string path, StringBuilder buffer, int size) => GetSigner(path, buffer, size);
    }
}
