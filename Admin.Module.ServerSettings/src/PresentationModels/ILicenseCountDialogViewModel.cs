using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.PresentationModels
{
    /// <summary>
    /// The licence view; LicenseViewModuleInit shows its View, and the view region attaches it.
    /// </summary>
    public interface ILicenseCountDialogViewModel : IAttachable
    {
        Control View { get; }
    }
}
