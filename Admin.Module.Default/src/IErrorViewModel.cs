using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Module.Default.Views;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels
{
    /// <summary>
    /// The view of the "Error" module, shown in place of a module that failed to load. The
    /// region that shows it calls Attach, and Dettach when it is replaced.
    /// </summary>
    public interface IErrorViewModel : IAttachable
    {
        ErrorView View { get; }

        string ErrorText { get; set; }
    }
}
