using System.Collections.ObjectModel;
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.Model;
using Newtonsoft.Json.Linq;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Helpers.Model
{
    /// <summary>
    /// One entry of a unified report: a JSON object listed in one of the report's arrays, with
    /// its leaf values.
    /// </summary>
    public class UnifiedReportViewModel
    {
        public UnifiedReportViewModel(string category, JObject entry)
        {
            Category = category;
            Entry = entry;
            Values = new ObservableCollection<DataItemBase>(entry.SelectTokens("$..*")
                .Where(t => !t.HasValues)
                .Select(t => new TextItem(category, t.Path, t.ToString())));
        }

        public string Category { get; }

        public JObject Entry { get; }

        /// <summary>
        /// The entry's Name, FileName or Path, in that order, else its category.
        /// </summary>
        public string Title
        {
            get
            {
                var title = new[] { "Name", "FileName", "Path" }
                    .Select(key => Entry.GetValue(key, System.StringComparison.OrdinalIgnoreCase))
                    .FirstOrDefault(t => t != null && t.Type == JTokenType.String);
                return title?.ToString() ?? Category;
            }
        }

        public ObservableCollection<DataItemBase> Values { get; }
    }
}
