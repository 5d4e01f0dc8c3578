using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Statistic.ViewModels
{
    /// <summary>
    /// The dialog that chooses which client states the clients page shows.
    /// </summary>
    public interface IConfigClientStatisticDialogViewModel
    {
        void Init(ClientStatisticsOptions options);
    }
}
