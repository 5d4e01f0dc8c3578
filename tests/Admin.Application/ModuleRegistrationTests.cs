/*
 * Checks each key-to-type entry by loading the type from its assembly-qualified name, confirming
 * it implements IModule, and reading its MEF Export attributes. The entry passes only if exactly
 * one export uses the IModule contract and that export's contract name equals the key, so looking
 * up an IModule by that key finds this class. Four keys name different classes in
 * Admin.Module.ServerSettings, so one assembly can supply several modules, each exported under its
 * own name.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Xunit;

namespace Dalnolio.AntiVirus.Business.Tests.Application
{
    public class ModuleRegistrationTests
    {
        /// <summary>
        /// Bootstrapper's entries whose assemblies are part of the console: ModuleManager finds each
        /// type by Type.GetType and resolves it as IModule under the entry's key.
        /// </summary>
        [Theory]
        [InlineData("Default", "Dalnolio.AntiVirus.Business.Admin.Module.Default.ModuleInit, Admin.Module.Default")]
        [InlineData("Error", "Dalnolio.AntiVirus.Business.Admin.Module.Default.ErrorInit, Admin.Module.Default")]
        [InlineData("Status", "Dalnolio.AntiVirus.Business.Admin.Module.Status.ModuleInit, Admin.Module.Status")]
        [InlineData("Jobs", "Dalnolio.AntiVirus.Business.Admin.Module.Jobs.ModuleInit, Admin.Module.Jobs")]
        [InlineData("Settings", "Dalnolio.AntiVirus.Business.Admin.Module.Settings.ModuleInit, Admin.Module.Settings")]
        [InlineData("Reports", "Dalnolio.AntiVirus.Business.Admin.Module.Reports.ModuleInit, Admin.Module.Reports")]
        [InlineData("Clients", "Dalnolio.AntiVirus.Business.Admin.Module.Clients.ModuleInit, Admin.Module.Clients")]
        [InlineData("PolicyManager", "Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.ModuleInit, Admin.Module.PolicyManager")]
        [InlineData("Firewall", "Dalnolio.AntiVirus.Business.Admin.Module.Firewall.ModuleInit, Admin.Module.Firewall")]
        [InlineData("Statistic", "Dalnolio.AntiVirus.Business.Admin.Module.Statistic.ModuleInit, Admin.Module.Statistic")]
        [InlineData("ExchangeSettings", "Dalnolio.AntiVirus.Business.Admin.Module.ExchangeManager.ModuleInit, Admin.Module.ExchangeManager")]
        [InlineData("ReportManager", "Dalnolio.AntiVirus.Business.Admin.Module.ReportManager.ModuleInit, Admin.Module.ReportManager")]
        [InlineData("ServerSettings", "Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.CommonSettingsModuleInit, Admin.Module.ServerSettings")]
        [InlineData("LicenseView", "Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.LicenseViewModuleInit, Admin.Module.ServerSettings")]
        [InlineData("Updates", "Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.UpdatesModuleInit, Admin.Module.ServerSettings")]
        [InlineData("Server", "Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.ServerModuleInit, Admin.Module.ServerSettings")]
        [InlineData("Postfix", "Dalnolio.AntiVirus.Business.Admin.Module.Linux.PostfixModuleInit, Admin.Module.Linux")]
        [InlineData("Squid", "Dalnolio.AntiVirus.Business.Admin.Module.Linux.SquidModuleInit, Admin.Module.Linux")]
        [InlineData("Patching", "Dalnolio.AntiVirus.Business.Admin.Module.Patching.ModuleInit, Admin.Module.Patching")]
        public void BootstrapperEntry_NamesAModuleExportedUnderItsKey(string key, string typeName)
        {
            // Type.GetType with an assembly-qualified name returns null, without throwing, when
            // the type or its assembly cannot be found. A module assembly that is not next to the
            // tests therefore fails at the NotNull assertion below.
            var type = Type.GetType(typeName);

            Assert.NotNull(type);
            // A class that has the right export but does not implement IModule fails here.
            Assert.True(typeof(IModule).IsAssignableFrom(type));
            // Passing false reads only attributes declared on the class itself. An Export given
            // only a name, such as [Export("Default")], has a null ContractType and is not
            // counted. Single fails both when no export is for IModule and when two are, for
            // example the same class exported under two keys.
            var export = type.GetCustomAttributes(typeof(ExportAttribute), false).Cast<ExportAttribute>()
                .Single(e => e.ContractType == typeof(IModule));
            // The comparison is ordinal and case-sensitive, so "Default" passes only for an export
            // named exactly "Default".
            Assert.Equal(key, export.ContractName);
        }
    }
}
