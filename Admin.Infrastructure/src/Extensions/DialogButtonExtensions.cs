/*
 * Decides whether a dialog result commits the dialog. Ok, Yes and Apply count as commit, and every
 * other DialogButton value does not.
 */
using UIVisualizerService = Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions
{
    public static class DialogButtonExtensions
    {
        public static bool IsCommit(this UIVisualizerService.DialogButton button)
        {
            return (button == UIVisualizerService.DialogButton.Ok ||
                    button == UIVisualizerService.DialogButton.Yes ||
                    button == UIVisualizerService.DialogButton.Apply);
        }
    }
}
