using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Jobs.ViewModels
{
    /// <summary>
    /// Picks the mailboxes an Exchange scan job covers.
    /// </summary>
    public interface ISelectExchangeFoldersDialogViewModel : IDialogViewModel
    {
    }
}
