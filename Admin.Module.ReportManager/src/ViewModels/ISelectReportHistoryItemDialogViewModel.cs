using System.Collections.Generic;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ReportManager.ViewModels
{
    /// <summary>
    /// Lists the runs of a report definition, to open or delete them.
    /// </summary>
    public interface ISelectReportHistoryItemDialogViewModel : IDialogViewModel
    {
        void Init(IEnumerable<ReportHistoryItem> items, string server);
    }
}
