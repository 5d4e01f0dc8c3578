using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.ViewModels
{
    /// <summary>
    /// Edits an application control rule for a folder.
    /// </summary>
    public interface INewFolderRuleDialogViewModel : IDialogViewModel
    {
        void Init(ApplicationControlRuleItemViewModel model, ClientTreeSelectEventParam p);
    }
}
