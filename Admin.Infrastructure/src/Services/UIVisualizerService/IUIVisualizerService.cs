using System;
using System.IO;
using System.Threading.Tasks;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService
{
    /// <summary>
    /// Shows dialogs, message boxes and file dialogs. May be called from any thread: the windows
    /// are shown on the UI thread, and each returned task completes when its window has closed.
    /// </summary>
    public interface IUIVisualizerService
    {
        /// <summary>
        /// Resolves the dialog view model T (an interface), shows its dialog view in a window
        /// built from the options and completes when the window closes.
        /// </summary>
        Task ShowDialogModel<T>(object owner, DialogOptions options) where T : class;

        /// <summary>
        /// Like ShowDialogModel, and also hands the answer of the clicked button to the callback.
        /// </summary>
        Task ShowDialog<T>(object owner, DialogOptions options, Action<CustomDialogResults> callback) where T : class;

        Task ShowError(string message, string title = null, Action callback = null);

        Task ShowWarning(string message, string title = null, Action callback = null);

        /// <summary>
        /// A link, when given, is shown below the message.
        /// </summary>
        Task ShowInformation(string message, string link = null, string title = null, Action callback = null);

        /// <summary>
        /// Shows the message without blocking the caller.
        /// </summary>
        Task ShowNotification(string title, string message);

        Task ShowYesNo(string message, CustomDialogIcons icon, Action<CustomDialogResults> callback, string title = null);

        Task ShowYesNoCancel(string message, CustomDialogIcons icon, Action<CustomDialogResults> callback, string title = null);

        /// <summary>
        /// Asks for one line of text. The callback gets the text only when OK is chosen and the
        /// rule (by default: not empty) accepts it.
        /// </summary>
        Task ShowInputDialog(object owner, string title, string info, string input, Action<string> callback, Func<string, bool> rule = null);

        /// <summary>
        /// The callback gets the opened file stream and its name, or nulls when the dialog is
        /// cancelled, or an error text when the file can't be opened. The callback owns the stream.
        /// </summary>
        void ShowSaveFileDialog(object owner, FileDialogOptions options, Action<Stream, string, string> callback);

        /// <summary>
        /// The callback gets the chosen file, or null when the dialog is cancelled, and an error
        /// text when the dialog failed.
        /// </summary>
        void ShowOpenFileDialog(object owner, FileDialogOptions options, Action<FileInfo, string> callback);

        void ShowOpenFolderDialog(object owner, FileDialogOptions options, Action<DirectoryInfo, string> callback);
    }
}
