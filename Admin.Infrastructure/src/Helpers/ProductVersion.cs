/*
 * Reads the product version string from an XML info file: the Version child of a ServerInfo root
 * element, with a leading "ADMIN_" prefix removed. Every failure, including a missing file, is
 * reported as InvalidProgramException.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers
{
    /// <summary>
    /// Helps by receiving the product version out of "AdminInfo.xml".
    /// </summary>
    public static class ProductVersion
    {
        /// <summary>
        /// Load the product version.
        /// </summary>
        /// <param name="file">the product version infos.</param>
        /// <exception cref="InvalidProgramException">Missing AdminInfo.xml</exception>
        public static String Load(String file)
        {
            if (!File.Exists(file)) {
                throw new InvalidProgramException("Missing AdminInfo.xml");
            }

            try {
                // Encoding detection from byte order marks is on, so files marked as UTF-8 or
                // UTF-16 are read correctly.
                using (var r = new StreamReader(file, true)) {
                    // Elements on the document looks only at the root, so a value is found only
                    // when the root is named ServerInfo. With another root the result is null, and
                    // StartsWith then throws. The catch turns that, or a ServerInfo without
                    // Version, into InvalidProgramException.
                    var productVersion = XDocument.Load(r).Elements("ServerInfo").Select(a => a.Element("Version").Value).FirstOrDefault();
                    if (productVersion.StartsWith("ADMIN_", StringComparison.OrdinalIgnoreCase))
                    {
                        // For example "ADMIN_14.2" becomes "14.2". The check ignores case, so
                        // "admin_" is stripped too.
                        productVersion = productVersion.Substring(6);
                    }
                    return productVersion;
                }
            } catch (Exception e) {
                // The new exception carries only the original message text. The original exception
                // is not attached as an inner exception.
                throw new InvalidProgramException("Load AdminInfo.xml exception msg:"+e.Message);
            }
            
        }

    }
}
