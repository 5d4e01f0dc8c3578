namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.ViewModels
{
    /// <summary>
    /// The dialog that asks for the password of the backup archives to import.
    /// </summary>
    public interface IGetBackupPasswordDialogViewModel
    {
    }
}
