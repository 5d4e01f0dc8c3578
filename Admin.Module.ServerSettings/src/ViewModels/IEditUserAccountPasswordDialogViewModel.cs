using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.ViewModels
{
    /// <summary>
    /// The dialog that sets a new password for a login account.
    /// </summary>
    public interface IEditUserAccountPasswordDialogViewModel
    {
        void UpdateView(AccountLoginItem item);
    }
}
