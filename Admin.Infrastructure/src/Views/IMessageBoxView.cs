using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Views
{
    /// <summary>
    /// The content of a message box: its text, icon and an optional link.
    /// </summary>
    public interface IMessageBoxView
    {
        void Set(string message, CustomDialogIcons icon, out string title);

        void Set(string message, CustomDialogIcons icon);

        void SetLink(string link);
    }
}
