using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Linux.PresentationModels
{
    /// <summary>
    /// The anti-spam page of the Postfix module; PostfixModuleInit shows its View.
    /// </summary>
    public interface IPostfixAntiSpamViewModel
    {
        Control View { get; }
    }
}
