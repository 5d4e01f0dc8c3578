using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Linux.PresentationModels
{
    /// <summary>
    /// The frame of the Postfix module with its page list; PostfixModuleInit shows its View.
    /// </summary>
    public interface IPostfixDefaultViewModel
    {
        Control View { get; }
    }
}
