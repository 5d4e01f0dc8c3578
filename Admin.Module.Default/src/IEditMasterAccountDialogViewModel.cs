/*
 * Contract of the master account dialog; Init takes the account name.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels
{
    public interface IEditMasterAccountDialogViewModel
    {
        void Init(string name);
    }
}
