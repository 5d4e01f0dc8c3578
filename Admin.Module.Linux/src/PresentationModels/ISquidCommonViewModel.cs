using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Linux.PresentationModels
{
    /// <summary>
    /// The one page of the Squid module; SquidModuleInit shows its View.
    /// </summary>
    public interface ISquidCommonViewModel
    {
        Control View { get; }
    }
}
