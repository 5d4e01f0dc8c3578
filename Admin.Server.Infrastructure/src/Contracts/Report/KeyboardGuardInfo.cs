/*
 * Pulls device fields out of an extended-data XML string by regex: the constructor takes the first
 * <device> block and reads four tags from it through ReportHelper.
 */
using System.Text.RegularExpressions;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Report
{
    public class KeyboardGuardInfo
    {
        public KeyboardGuardInfo(string xmlExtendedData = null)
        {
            // Null, empty or whitespace input leaves all four properties null.
            if (!string.IsNullOrWhiteSpace(xmlExtendedData))
            {
                var regex = new Regex("<device>.*?</device>");
                Match match = regex.Match(xmlExtendedData);
                // If no <device> block matched, match.Value is empty and each property becomes an
                // empty string instead of null.
                DeviceName = ReportHelper.GetPropertyFromXmlString("name", match.Value);
                Registry = ReportHelper.GetPropertyFromXmlString("registry", match.Value);
                Vendor = ReportHelper.GetPropertyFromXmlString("vendor", match.Value);
                Product = ReportHelper.GetPropertyFromXmlString("product", match.Value);
            }
        }

        public string DeviceName { get; set; }

        public string Product { get; set; }

        public string Registry { get; set; }

        public string Vendor { get; set; }
    }
}
