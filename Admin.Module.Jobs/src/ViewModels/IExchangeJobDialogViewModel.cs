using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Jobs.ViewModels
{
    /// <summary>
    /// Creates or edits an Exchange scan job.
    /// </summary>
    public interface IExchangeJobDialogViewModel : IDialogViewModel
    {
    }
}
