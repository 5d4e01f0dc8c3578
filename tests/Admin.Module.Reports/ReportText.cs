using System;
using System.Text;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report;

namespace Dalnolio.AntiVirus.Business.Tests.Reports
{
    /// <summary>
    /// Builds report extended data the way the clients store it: JSON as Base64 of UTF-16.
    /// </summary>
    internal static class ReportText
    {
        public static string Encode(string json) => Convert.ToBase64String(Encoding.Unicode.GetBytes(json));

        public static ReportItem Report(string json) => new ReportItem { ExtendedData = Encode(json) };
    }
}
