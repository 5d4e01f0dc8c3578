using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Clients.ViewModels
{
    /// <summary>
    /// Shows one message sent to a client.
    /// </summary>
    public interface IShowMessageDialogViewModel : IDialogViewModel
    {
        void Init(MessageItemViewModel message);
    }
}
