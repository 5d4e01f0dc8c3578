using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.PresentationModels
{
    /// <summary>
    /// The frame of the updates module with its sub-module list; UpdatesModuleInit shows its View.
    /// </summary>
    public interface IUpdatesModuleViewModel
    {
        Control View { get; }
    }
}
