using System.Collections.Generic;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Jobs.ViewModels
{
    /// <summary>
    /// Lists the logs of a scan job or the backups of a backup job.
    /// </summary>
    public interface ISelectProtocolDialogViewModel : IDialogViewModel
    {
        void Init(List<ScanJobLogItem> protocols, string server);

        void Init(List<BackupItem> protocols, string server);
    }
}
