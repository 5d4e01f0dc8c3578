using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.ViewModels
{
    /// <summary>
    /// Dialog that asks how a reported file is excluded from the guard.
    /// </summary>
    public interface IAddGuardExcludeDialogViewModel : IDialogViewModel
    {
        void Init(string filename);
    }
}
