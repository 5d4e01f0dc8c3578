using System.Collections.Generic;
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.Helpers.Model;
using Newtonsoft.Json.Linq;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Helpers
{
    /// <summary>
    /// Splits the JSON of a unified report into its entries: every object held in an array at the
    /// top level, named after that array.
    /// </summary>
    public static class UnifiedReportConverter
    {
        public static IEnumerable<UnifiedReportViewModel> Convert(string json)
        {
            // Invalid JSON throws, as JObject.Parse does for the other views of the report.
            return JObject.Parse(json).Properties()
                .Where(p => p.Value.Type == JTokenType.Array)
                .SelectMany(p => p.Value.OfType<JObject>().Select(entry => new UnifiedReportViewModel(p.Name, entry)))
                .ToList();
        }
    }
}
