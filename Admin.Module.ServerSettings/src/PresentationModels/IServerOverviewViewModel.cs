using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.PresentationModels
{
    /// <summary>
    /// The server overview page; ServerModuleInit shows its View.
    /// </summary>
    public interface IServerOverviewViewModel
    {
        Control View { get; }
    }
}
