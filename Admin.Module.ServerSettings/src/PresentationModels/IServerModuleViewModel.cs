using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.PresentationModels
{
    /// <summary>
    /// The frame of the server module with its sub-module list; ServerModuleInit shows its View.
    /// </summary>
    public interface IServerModuleViewModel
    {
        Control View { get; }
    }
}
