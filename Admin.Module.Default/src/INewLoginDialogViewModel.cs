/*
 * Login dialog contract; Init takes the login data and an edit flag.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels
{
    public interface INewLoginDialogViewModel
    {
        void Init(LoginData data, bool isEdit);
    }
}
