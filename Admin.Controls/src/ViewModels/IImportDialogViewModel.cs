namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    /// <summary>
    /// The dialog that imports clients from a file.
    /// </summary>
    public interface IImportDialogViewModel
    {
    }
}
