using System.Collections.Generic;
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Helpers
{
    /// <summary>
    /// Holds the entries of a unified report as child reports, built once from its extended data,
    /// so the grid can show them without asking the server.
    /// </summary>
    public class UnifiedReportWrapper
    {
        public UnifiedReportWrapper(ReportItem report)
        {
            // Each child copies the report and carries one entry as its extended data.
            CachedChildren = UnifiedReportConverter.Convert(report.ExtendedData)
                .Select(entry => new ReportItem(report)
                {
                    FileName = entry.Title,
                    ExtendedData = entry.Entry.ToString(),
                    ParentReportID = report.ID,
                    IsUnifiedReport = false,
                    HasChildren = false
                })
                .ToList();
        }

        public List<ReportItem> CachedChildren { get; }

        public bool HasUmrChildren => CachedChildren.Count > 0;
    }
}
