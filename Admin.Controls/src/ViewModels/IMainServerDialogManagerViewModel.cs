using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    /// <summary>
    /// Frames a dialog's content view with a tree of management servers.
    /// </summary>
    public interface IMainServerDialogManagerViewModel
    {
        Control View { get; }

        void SetContentView(Control view);

        void SetIMainServerManagerInterface(IMainServerManager mainServerManager, bool allowMultipleServerSelection = true, string selectedServer = null);
    }
}
