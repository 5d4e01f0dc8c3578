using System.Text.RegularExpressions;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Helpers
{
    /// <summary>
    /// Checks the form of mail addresses, domains and Windows account names.
    /// </summary>
    public static class EmailAddressValidator
    {
        private const string DomainPattern = @"(?:[A-Za-z0-9](?:[A-Za-z0-9-]{0,61}[A-Za-z0-9])?\.)+[A-Za-z]{2,63}";

        private static readonly Regex Email = new Regex(@"^[^@\s""<>()\[\],;:]+@" + DomainPattern + "$", RegexOptions.CultureInvariant);
        private static readonly Regex Domain = new Regex("^" + DomainPattern + "$", RegexOptions.CultureInvariant);
        private static readonly Regex Upn = new Regex(@"^[^@\s]+@[^@\s]+$", RegexOptions.CultureInvariant);
        private static readonly Regex Sam = new Regex(@"^(?:[^\\/:*?""<>|\s]+\\)?[^\\/:*?""<>|\[\];=,+@]+$", RegexOptions.CultureInvariant);

        /// <summary>
        /// "user@example.com".
        /// </summary>
        public static bool ValidateEmail(string address)
        {
            return address != null && Email.IsMatch(address.Trim());
        }

        /// <summary>
        /// A mail address or a bare domain such as "example.com".
        /// </summary>
        public static bool ValidateEmailOrDomain(string entry)
        {
            return entry != null && (ValidateEmail(entry) || Domain.IsMatch(entry.Trim()));
        }

        /// <summary>
        /// A user principal name: "user@domain".
        /// </summary>
        public static bool ValidateUPN(string name)
        {
            return name != null && Upn.IsMatch(name);
        }

        /// <summary>
        /// A logon name, optionally after its domain: "user" or "DOMAIN\user".
        /// </summary>
        public static bool ValidateSAM(string name)
        {
            return name != null && Sam.IsMatch(name);
        }
    }
}
