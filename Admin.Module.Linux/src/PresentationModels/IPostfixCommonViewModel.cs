using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Linux.PresentationModels
{
    /// <summary>
    /// The common (antivirus) page of the Postfix module; PostfixModuleInit shows its View.
    /// </summary>
    public interface IPostfixCommonViewModel
    {
        Control View { get; }
    }
}
