using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Jobs.ViewModels
{
    /// <summary>
    /// Creates or edits a scan job of Windows, Linux or Mac clients.
    /// </summary>
    public interface IScanJobDialogViewModel : IDialogViewModel
    {
        void Init(ScanJobViewModel job, bool isWriteMode, string target, bool isGroupJob, ClientTreeSelectEventParam currentTreeItem);
    }
}
