namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    /// <summary>
    /// The dialog that shows the details of one client.
    /// </summary>
    public interface IClientDetailsDialogViewModel
    {
    }
}
