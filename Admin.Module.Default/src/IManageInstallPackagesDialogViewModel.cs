/*
 * Contract of the install package management dialog; Init takes the tenant tree items.
 */
using System.Collections.Generic;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels
{
    public interface IManageInstallPackagesDialogViewModel
    {
        void Init(IEnumerable<ClientTreeItem> tenants);
    }
}
