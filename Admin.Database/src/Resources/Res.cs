/*
 * Looks up localized strings from an embedded resource table and substitutes a visible placeholder
 * when a lookup throws.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Database.Resources
{
    using System.Globalization;
    using System.Resources;

    internal static class Res
    {
        internal static string GetSafeString(this ResourceManager manager, string name, CultureInfo culture = null)
        {
            try
            {
                return manager.GetString(name, culture);
            }
            catch
            {
            }
            // Any exception during lookup yields the bracketed name, e.g. "Title" becomes
            // "[Title]".
            return "[" + name + "]";
        }

        /// <summary>
        /// The base name is this namespace plus ".Strings", read from the assembly that contains
        /// this class.
        /// </summary>
        internal static readonly ResourceManager Strings = new ResourceManager(typeof(Res).Namespace + ".Strings", System.Reflection.Assembly.GetExecutingAssembly());
    }
}
