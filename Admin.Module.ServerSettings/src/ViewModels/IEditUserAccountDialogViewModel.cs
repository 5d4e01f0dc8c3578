using System.Collections.Generic;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.ViewModels
{
    /// <summary>
    /// The dialog that adds or edits a login account of the server.
    /// </summary>
    public interface IEditUserAccountDialogViewModel
    {
        void UpdateView(bool addUserAccount, AccountLoginItem item, bool mayrestoreBackup, bool mmsUserOnly = false);

        void SetUserNames(IEnumerable<string> userNames);
    }
}
