using System;
using System.ComponentModel.Composition;
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Xunit;

namespace Dalnolio.AntiVirus.Business.Tests.ServerSettings
{
    public class ModuleRegistrationTests
    {
        /// <summary>
        /// The entries Bootstrapper registers for this assembly: ModuleManager finds each type by
        /// Type.GetType and resolves it as IModule under the key.
        /// </summary>
        [Theory]
        [InlineData("ServerSettings", "Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.CommonSettingsModuleInit, Admin.Module.ServerSettings")]
        [InlineData("LicenseView", "Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.LicenseViewModuleInit, Admin.Module.ServerSettings")]
        [InlineData("Updates", "Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.UpdatesModuleInit, Admin.Module.ServerSettings")]
        [InlineData("Server", "Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.ServerModuleInit, Admin.Module.ServerSettings")]
        public void BootstrapperEntry_NamesAModuleExportedUnderItsKey(string key, string typeName)
        {
            var type = Type.GetType(typeName);

            Assert.NotNull(type);
            Assert.True(typeof(IModule).IsAssignableFrom(type));
            Assert.True(typeof(IModulePresentation).IsAssignableFrom(type));
            var export = type.GetCustomAttributes(typeof(ExportAttribute), false).Cast<ExportAttribute>().Single();
            Assert.Equal(key, export.ContractName);
            Assert.Equal(typeof(IModule), export.ContractType);
        }
    }
}
