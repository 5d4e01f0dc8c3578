/*
 * Rule details dialog contract; Init takes the server name and a MoveClientRuleViewModel.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels
{
    public interface IRuleDetailsDialogViewModel
    {
        void Init(string serverName, MoveClientRuleViewModel m);
    }
}
