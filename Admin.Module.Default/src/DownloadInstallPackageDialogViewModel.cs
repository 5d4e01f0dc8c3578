/*
 * Drives a dialog that downloads a file from a link to a local path and reports progress and
 * outcome through bindable properties. UpdateViewModel sets the target path and expected size,
 * creates a fresh web client and starts an asynchronous download. The client's events then update
 * ReceivedFileSize and, on completion, IsDownloaded, State and IsDownloading. CancelCommand either
 * cancels the running download or asks to close the dialog, and OpenDirectoryCommand opens the
 * folder of FilePath.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Module.Default.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels
{
    /// <summary>
    /// MEF exports the view model under its interface; NonShared gives each importer its own
    /// instance, so download state is not shared between dialogs.
    /// </summary>
    [Export(typeof(IDownloadInstallPackageDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    internal class DownloadInstallPackageDialogViewModel : ViewDialogModelBase, IDownloadInstallPackageDialogViewModel
    {
        private long _fileSize;
        private bool _isDownloaded;
        private bool _isDownloading;
        private long _receivedFileSize;
        /// <summary>
        /// Stays None until the first download completes; UpdateViewModel does not reset it between
        /// downloads.
        /// </summary>
        private DownloadState _state = DownloadState.None;
        private SslWebClient _client = new SslWebClient();

        public enum DownloadState
        {
            None,
            Ok,
            Error,
            Cancelled
        }

        public DownloadInstallPackageDialogViewModel()
        {
            View = new DownloadInstallPackageDialog
            {
                DataContext = this
            };

            CancelCommand = new DelegateCommand(CancelExecute);
            OpenDirectoryCommand = new DelegateCommand(OpenDirectoryExecute);
        }

        public DelegateCommand CancelCommand { get; }

        public string FilePath { get; private set; }

        public long FileSize
        {
            get => _fileSize;
            private set
            {
                _fileSize = value;
                NotifyPropertyChanged(nameof(FileSize));
            }
        }

        public bool IsDownloaded
        {
            get => _isDownloaded;
            set
            {
                _isDownloaded = value;
                NotifyPropertyChanged(nameof(IsDownloaded));
            }
        }

        public bool IsDownloading
        {
            get => _isDownloading;
            set
            {
                _isDownloading = value;
                NotifyPropertyChanged(nameof(IsDownloading));
            }
        }

        public DelegateCommand OpenDirectoryCommand { get; }

        public long ReceivedFileSize
        {
            get => _receivedFileSize;
            set
            {
                _receivedFileSize = value;
                NotifyPropertyChanged(nameof(ReceivedFileSize));
            }
        }

        public DownloadState State
        {
            get => _state;
            private set
            {
                _state = value;
                NotifyPropertyChanged(nameof(State));
            }
        }

        public Control View { get; }

        public void UpdateViewModel(string downloadLink, string filePath, long fileSize)
        {
            IsDownloaded = false;
            FilePath = filePath;
            FileSize = fileSize;
            // A new client per call keeps the handlers attached in ExecuteDownload from piling up
            // on a client used for an earlier download.
            _client = new SslWebClient();
            ExecuteDownload(downloadLink);
        }

        private void OpenDirectoryExecute(object obj)
        {
            // DirectoryName can be null, for example for a root path, so the guard below skips
            // starting a process in that case.
            var directory = new FileInfo(FilePath).DirectoryName;

            if (string.IsNullOrWhiteSpace(directory))
            {
                return;
            }

            Process.Start(directory);
        }

        private void ExecuteDownload(string downloadLink)
        {
            // Set before the download starts so that CancelCommand cancels the transfer rather
            // than closing the dialog.
            IsDownloading = true;
            _client.DownloadProgressChanged += DownloadProgressChanged;
            _client.DownloadFileCompleted += DownloadCompleted;
            _client.DownloadFileAsync(new Uri(downloadLink), FilePath);
        }

        private void DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            ReceivedFileSize = e.BytesReceived;
        }

        private void DownloadCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // Only a cancellation that arrives while downloading removes the partial file.
            // Deletion is tried up to five times, stops early once the file is gone, and ignores
            // failures. Every other outcome, including one with an error, sets IsDownloaded.
            if (e.Cancelled && IsDownloading)
            {
                for (var i = 0; File.Exists(FilePath) && i < 5; i++)
                {
                    try
                    {
                        File.Delete(FilePath);
                    }
                    catch
                    {
                        // ignored
                    }
                }
            }
            else
            {
                IsDownloaded = true;
            }

            // Error takes precedence over Cancelled, which takes precedence over Ok; for example,
            // an error with Cancelled false gives Error.
            State = e.Error != null ? DownloadState.Error : e.Cancelled ? DownloadState.Cancelled : DownloadState.Ok;

            // Cleared last, so State is already set when CancelCommand switches from cancelling to
            // closing.
            IsDownloading = false;
        }

        private void CancelExecute(object a)
        {
            if (IsDownloading)
            {
                // This does not close the dialog; DownloadCompleted later runs with Cancelled set
                // and deletes the partial file.
                _client.CancelAsync();
            }
            else
            {
                RaiseCloseRequest(false);
            }
        }

        public void Dispose()
        {
            _client.Dispose();
        }

        public class SslWebClient : WebClient
        {
            public SslWebClient()
            {
                // Each construction adds another handler to the process-wide ServicePointManager
                // callback. The handler accepts a server certificate only when there are no SSL
                // policy errors.
                ServicePointManager.ServerCertificateValidationCallback += (sender, certificate, chain, sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None;
            }
        }
    }
}
