/*
 * Declares what the device exception dialog offers its caller. Init hands it the exception's view
 * model together with client tree items and tenant items, and IsValid can be read afterwards.
 */
using System.Collections.Generic;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.ViewModels
{
    /// <summary>
    /// Edits one device control exception.
    /// </summary>
    public interface INewDeviceRuleDialogViewModel : IDialogViewModel
    {
        bool IsValid { get; }

        void Init(DeviceExceptionItemViewModel whitelistItemViewModel,
            IEnumerable<ClientTreeItem> clientTreeItems, IEnumerable<TenantItem> tenantItems);
    }
}
