using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.ViewModels
{
    /// <summary>
    /// The rollback page of the updates module; UpdatesModuleInit shows its View.
    /// </summary>
    public interface IRollbackSignaturesViewModel
    {
        Control View { get; }
    }
}
