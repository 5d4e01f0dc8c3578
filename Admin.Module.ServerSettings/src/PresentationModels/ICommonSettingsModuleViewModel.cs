using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.PresentationModels
{
    /// <summary>
    /// The frame of the server settings module with its sub-module list; CommonSettingsModuleInit
    /// shows its View, and the view region attaches it.
    /// </summary>
    public interface ICommonSettingsModuleViewModel : IAttachable
    {
        Control View { get; }
    }
}
