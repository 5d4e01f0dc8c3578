/*
 * UpdateViewModel refreshes the download dialog with link, file path and size.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels
{
    public interface IDownloadInstallPackageDialogViewModel
    {
        void UpdateViewModel(string downloadLink, string filePath, long fileSize);
    }
}
