using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Clients.PresentationModels
{
    /// <summary>
    /// The list of messages sent to clients; ModuleInit shows its View.
    /// </summary>
    public interface IMessagesViewModel
    {
        Control View { get; }
    }
}
