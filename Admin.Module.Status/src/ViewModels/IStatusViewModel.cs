using System.Collections.Generic;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Status.ViewModels
{
    /// <summary>
    /// The status cards of the dashboard; the dashboard refreshes them for the selected machines.
    /// </summary>
    public interface IStatusViewModel
    {
        void Refresh(List<ClientTreeItem> machineNames = null);
    }
}
