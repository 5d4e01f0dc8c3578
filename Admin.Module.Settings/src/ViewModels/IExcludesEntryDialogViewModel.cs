/*
 * Contract for the exclusion entry dialog, whose single Init call hands over all the data the
 * dialog works with.
 */
using System.Collections.Generic;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabClient;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings.ViewModels
{
    /// <summary>
    /// Adds or edits one exclusion of the scan jobs or the monitor.
    /// </summary>
    public interface IExcludesEntryDialogViewModel : IDialogViewModel
    {
        /// <summary>
        /// excludeTypes is a value of TabClient's ExcludeType, brought in by the static using. The
        /// client tree and tenant lists arrive together with the ExcludeItem the dialog shows.
        /// </summary>
        void Init(IEnumerable<ClientTreeItem> clientTreeItems, IEnumerable<TenantItem> tenantItems, ExcludeType excludeTypes, ExcludeItem exclude);
    }
}
