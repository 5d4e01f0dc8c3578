using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    /// <summary>
    /// The settings of the server's alert mails; the server settings module shows its View.
    /// </summary>
    public interface IServerAlertViewModel
    {
        Control View { get; }
    }
}
