/*
 * Collects static helpers. The static constructor first looks for virtual machine markers in WMI
 * manufacturer and model strings, then derives UseHardwareCapability from power, remote session,
 * rendering tier and that VM flag. Both values are fixed once the type is initialised. The other
 * methods stand alone: property names from lambda expressions, pumping a dispatcher until a
 * priority level has run, pack URIs, null-aware sort comparison, reading one tag from an XML
 * string, string protection through Protect, a checksum test of a four-group master admin key, and
 * a suffix built from a build configuration string.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Media;
using System.Windows.Threading;
using System.Globalization;
using System.Management;
using System.Runtime.InteropServices;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers
{
    internal static class NativeMethods
    {
        internal enum SystemMetric
        {
            /// <summary>
            /// 0x1000 non zero if current RDP session
            /// </summary>
            RemoteSession = 0x1000,

            /// <summary>
            /// 0x2001 non zero if using remote control programs
            /// </summary>
            RemoteControl = 0x2001,
        }

        [DllImport("user32.dll", SetLastError = false, CharSet = CharSet.Auto)]
        internal static extern int GetSystemMetrics(int nIndex);

        /// <summary>
        /// Marshaled by reference to GetSystemPowerStatus, so field order and sizes must stay as
        /// they are.
        /// </summary>
        internal struct SystemPowerStatus
        {
            public readonly byte ACLineStatus;
            public readonly byte BatteryFlag;
            public readonly byte BatteryLifePercent;
            public readonly byte Reserved1;
            public readonly Int32 BatteryLifeTime;
            public readonly Int32 BatteryFullLifeTime;
        }

        [DllImport("kernel32.dll")]
        internal static extern Boolean GetSystemPowerStatus(ref SystemPowerStatus systemPowerStatus);
    }

    public static class Helper
    {
        public static bool UseHardwareCapability { get; private set; }
        public static bool IsVm { get; private set; }

        /// <summary>
        /// Yields each non-empty manufacturer and model string, computer system first and baseboard
        /// second. Being an iterator, it runs the queries only as results are consumed, so Any can
        /// stop before the baseboard query.
        /// </summary>
        private static IEnumerable<string> EnumModel()
        {
            using (var query = new ManagementObjectSearcher("select Manufacturer, Model from Win32_ComputerSystem"))
            {
                foreach (var row in query.Get())
                {
                    var obj = (ManagementObject)row;

                    var str = obj["Manufacturer"] as string;
                    if (!String.IsNullOrEmpty(str)) yield return str;

                    str = obj["Model"] as string;
                    if (!String.IsNullOrEmpty(str)) yield return str;
                }
            }

            using (var query = new ManagementObjectSearcher("select Manufacturer, Model from Win32_BaseBoard"))
            {
                foreach (var row in query.Get())
                {
                    var obj = (ManagementObject)row;

                    var str = obj["Manufacturer"] as string;
                    if (!String.IsNullOrEmpty(str)) yield return str;

                    str = obj["Model"] as string;
                    if (!String.IsNullOrEmpty(str)) yield return str;
                }
            }
        }

        static Helper()
        {
            try
            {
                // Matching is a case-insensitive substring test against three markers. Any WMI
                // failure is swallowed and leaves IsVm false.
                IsVm = EnumModel().Any(item =>
                    item.IndexOf("VMWare", StringComparison.OrdinalIgnoreCase) >= 0 ||
                    item.IndexOf("Microsoft Corporation", StringComparison.OrdinalIgnoreCase) >= 0 ||
                    item.IndexOf("VirtualBox", StringComparison.OrdinalIgnoreCase) >= 0);
            }
            catch { }

            // Must follow the IsVm assignment, because GetUseHardwareCapability reads IsVm.
            UseHardwareCapability = GetUseHardwareCapability();
        }

        private static bool GetUseHardwareCapability()
        {
            try
            {
                var pwr = new NativeMethods.SystemPowerStatus();
                // ACLineStatus 1 means mains power, so any other value, including unknown, turns
                // the capability off. If the call itself fails, this check is skipped.
                if (NativeMethods.GetSystemPowerStatus(ref pwr) && pwr.ACLineStatus != 1)
                    return false;
            }
            catch { }
            try
            {
                // A non-zero remote control or remote session metric turns it off.
                if (NativeMethods.GetSystemMetrics((int)NativeMethods.SystemMetric.RemoteControl) != 0 || NativeMethods.GetSystemMetrics((int)NativeMethods.SystemMetric.RemoteSession) != 0)
                    return false;
            }
            catch { }

            // The rendering tier sits in the high word of Tier. Example: 0x00020000 shifts to 2
            // and passes, while 0x00010000 gives 1 and fails.
            if (RenderCapability.Tier >> 16 < 2)
                return false;
            if (IsVm)
                return false;
            return true;
        }

        public static string GetPropertyName<T>(Expression<Func<T, object>> propertyExpression)
        {
            var lambda = (LambdaExpression)propertyExpression;
            MemberExpression memberExpression;
            // A value-type property read as object is wrapped in a Convert node, which is
            // unwrapped here to reach the member.
            if (lambda.Body is UnaryExpression)
            {
                var unaryExpression = lambda.Body as UnaryExpression;
                memberExpression = unaryExpression.Operand as MemberExpression;
            }
            else
                memberExpression = lambda.Body as MemberExpression;

            // Returns null when the member is a field. A body that is no member access at all
            // leaves memberExpression null, and this line throws.
            return (memberExpression.Member as PropertyInfo)?.Name;
        }

        public static PropertyChangedEventArgs CreateArgs<T>(Expression<Func<T, object>> propertyExpression)
        {
            return new PropertyChangedEventArgs(GetPropertyName(propertyExpression));
        }

        public static void WaitForPriority(DispatcherPriority priority)
        {
            var frame = new DispatcherFrame();
            // Queues an item at the given priority that ends the nested frame. PushFrame pumps
            // messages until then, so work queued at higher priority runs first. It works on the
            // calling thread's dispatcher.
            var op = Dispatcher.CurrentDispatcher.BeginInvoke(
                priority, new DispatcherOperationCallback(ExitFrameOperation), frame);
            Dispatcher.PushFrame(frame);
            // If the frame ended some other way, the still pending item is aborted.
            if (op.Status != DispatcherOperationStatus.Completed)
                op.Abort();
        }

        public static void WaitForPriority()
        {
            WaitForPriority(DispatcherPriority.Background);
        }

        private static object ExitFrameOperation(object obj)
        {
            ((DispatcherFrame)obj).Continue = false;
            return null;
        }

        /// <summary>
        /// Caches each type's assembly name; the lock guards it across threads.
        /// </summary>
        private static readonly Dictionary<Type, string> _assemblyName = new Dictionary<Type, string>();
        public static Uri GetPackUri(string relativeFile, Type assemblySource)
        {
            lock (_assemblyName)
            {
                string assembly;
                if (!_assemblyName.TryGetValue(assemblySource, out assembly))
                {
                    // An assembly's full name starts with its simple name before the first comma.
                    // Example: assembly MyLib and file Images/a.png give
                    // /MyLib;component/Images/a.png.
                    assembly = assemblySource.Assembly.ToString().Split(',')[0];
                    _assemblyName[assemblySource] = assembly;
                }
                return new Uri("/" + assembly + ";component/" + relativeFile, UriKind.Relative);
            }
        }

        /// <summary>
        /// Null sorts before any value when ascending and after it when descending. Example:
        /// a=null, b=5, ascending gives -1. Two nulls are equal.
        /// </summary>
        public static int CompareSort<T>(T a, T b, bool ascending) where T : IComparable
        {
            if (a != null && b != null)
                return a.CompareTo(b) * (ascending ? 1 : -1);
            if (a != null)
                return ascending ? 1 : -1;
            if (b != null)
                return ascending ? -1 : 1;
            return 0;
        }

        /// <summary>
        /// Same rule for Nullable: a missing value sorts first when ascending.
        /// </summary>
        public static int CompareSort<T>(Nullable<T> a, Nullable<T> b, bool ascending) where T : struct, IComparable
        {
            if (a.HasValue && b.HasValue)
                return CompareSort(a.Value, b.Value, ascending);
            if (a.HasValue)
                return ascending ? 1 : -1;
            if (b.HasValue)
                return ascending ? -1 : 1;
            return 0;
        }

        public static string GetPropertyFromXmlString(string property, string xmlString)
        {
            // property goes into the pattern as is, so it should be a plain tag name. The greedy
            // .* runs from the first opening tag to the last closing tag on the same line.
            var r = new Regex(@"<" + property + ">.*</" + property + ">");
            var m = r.Match(xmlString);
            if (m == null || m.Success == false)
                return String.Empty;
            try
            {
                var str = m.Value;
                // Cuts off <property>, which is its length plus 2, and </property>, which is its
                // length plus 3. Example: Id in <Id>42</Id> leaves 42.
                str = str.Substring(property.Length + 2);
                str = str.Substring(0, str.Length - (property.Length + 3));
                return str;
            }
            catch (ArgumentOutOfRangeException)
            {
                return String.Empty;
            }
        }

        public static string Convert(string s, bool encode, string key)
        {
            // true encrypts and false decrypts, both with the given key.
            return encode ? Protect.Encrypt(s, key) : Protect.Decrypt(s, key);
        }
        public static string Convert(string s, bool encode)
        {
            // Uses a fixed built-in key.
            return Convert(s, encode, @"PLACEHOLDER_PROTECT_KEY");
        }

        public static bool ValidateMasterAdminKey(string masterKey)
        {
            var subkeys = string.IsNullOrEmpty(masterKey) ? string.Empty : masterKey.Trim();

            // Any '0' character anywhere in the key rejects it.
            if (string.IsNullOrEmpty(subkeys) || subkeys.IndexOf('0') >= 0)
                return false;

            var keys = subkeys.Split('-');
            if (keys.Length != 4)
                return false;

            //reserved keys
            if (string.Compare(subkeys, "9B66-4397-2F4F-714F", StringComparison.OrdinalIgnoreCase) == 0 ||
                string.Compare(subkeys, "9A5A-477F-67C5-3DAD", StringComparison.OrdinalIgnoreCase) == 0)
                return false;
            
            ushort firstWord;
            // Each of the four dash-separated groups must parse as a 16-bit hex number.
            if (!UInt16.TryParse(keys[0], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out firstWord))
                return false;

            ushort secondWord;
            if (!UInt16.TryParse(keys[1], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out secondWord))
                return false;

            ushort thirdWord;
            if (!UInt16.TryParse(keys[2], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out thirdWord))
                return false;

            ushort lastWord;
            if (!UInt16.TryParse(keys[3], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out lastWord))
                return false;

            // The first group fills the low 16 bits and the last group the high 16 bits.
            var fourWords = ((long)lastWord << 48) | ((long)thirdWord << 32) | ((long)secondWord << 16) | (long)firstWord;

            // With little-endian byte order, bytes 0 and 1 hold the first group, and bytes 2 to 7
            // hold the second to fourth groups, low byte first.
            var wordBytes = BitConverter.GetBytes(fourWords);

            byte[] primeNumbers = { 2, 3, 5, 7, 11, 13, 17, 19, 23, 29, 31, 37, 41, 43, 47, 53, 59, 61, 67, 71, 73, 79, 83, 89, 97, 101, 103, 107, 109, 113, 127, 131, 137, 139, 149, 151, 157, 163, 167, 173, 179, 181, 191, 193, 197, 199, 211, 223, 227, 229, 233, 239, 241, 251 };

            // Each of bytes 2 to 7 must appear in the table. Example: a second group of 1D17 gives
            // bytes 0x17 (23) and 0x1D (29), which both pass.
            for (int i = 2; i < wordBytes.Length; i++)
                if (Array.IndexOf(primeNumbers, wordBytes[i]) < 0)
                    return false;

            ushort val = 0;
            for (int i = 2; i < wordBytes.Length; i++)
            {
                // Each byte is XORed with the running value's high byte, and the shifts fold B so
                // that its lowest bit holds the parity of those 8 bits.
                var B = (ushort)(wordBytes[i] ^ (val >> 8));
                B ^= (ushort)(B >> 4);
                B ^= (ushort)(B >> 2);
                B ^= (ushort)(B >> 1);

                // Truncated to 16 bits, B<<15 keeps only that parity bit, at bit 15. The first
                // group must equal the value computed from the other six bytes.
                val = (ushort)((val << 8) ^ (B << 15) ^ (B << 2) ^ B);
            }
            return val == firstWord;
        }

        public static string GetDevStageSuffix(string configuration)
        {
            if (string.IsNullOrEmpty(configuration))
                return string.Empty;

            var parsedList = new List<string>(configuration.Split(';'));

            // A string with fewer than two parts gives no suffix.
            if (parsedList.Count < 2)
                return string.Empty;

            // Index 1 is removed before index 0, so both indexes still point at the original
            // parts. Example: Release;RTM leaves nothing and gives an empty string, while
            // Debug;Beta gives " (Debug, Beta)".
            if (parsedList[1].Equals("RTM", StringComparison.OrdinalIgnoreCase))
                parsedList.RemoveAt(1);
            if (parsedList[0].Equals("RELEASE", StringComparison.OrdinalIgnoreCase))
                parsedList.RemoveAt(0);

            if (parsedList.Count < 1)
                return string.Empty;

            return $" ({String.Join(", ", parsedList)})";
        }
    }
}
