/*
 * Contract of the create-package dialog: Init takes the tenant tree items, IsValid reports whether
 * the entries can be used, and the getters expose the platform flag, server name, language code,
 * client type, default group in both forms, trust period in days, remote scan server, host address
 * and tenant.
 */
using System.Collections.Generic;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Install;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels
{
    /// <summary>
    /// The choices of the create-package dialog that the package manager reads on OK.
    /// </summary>
    public interface ICreateInstallPackageDialogViewModel
    {
        void Init(IEnumerable<ClientTreeItem> tenants);

        bool IsValid();

        bool IsWindows { get; }

        string ServerName { get; }

        string LanguageCode { get; }

        InstallClientType SelectedClientType { get; }

        string DefaultGroup { get; }

        string LocalizedDefaultGroup { get; }

        int TrustPeriodDays { get; }

        RemoteScanServer SelectedRemoteScanServer { get; }

        string SelectedHostAddress { get; }

        ClientTreeItem SelectedTenant { get; }
    }
}
