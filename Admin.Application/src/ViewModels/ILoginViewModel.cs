using Dalnolio.AntiVirus.Business.Admin.Application.Views;

namespace Dalnolio.AntiVirus.Business.Admin.Application.ViewModels
{
    /// <summary>
    /// The login screen; the shell puts its View into the login region.
    /// </summary>
    public interface ILoginViewModel
    {
        ILoginView View { get; }
    }
}
