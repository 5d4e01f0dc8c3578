using System;
using System.ComponentModel.Composition;
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Xunit;

namespace Dalnolio.AntiVirus.Business.Tests.PolicyManager
{
    public class ModuleRegistrationTests
    {
        /// <summary>
        /// Bootstrapper's entry for this assembly: ModuleManager finds the type by Type.GetType and
        /// resolves it as IModule under the key.
        /// </summary>
        [Fact]
        public void BootstrapperEntry_NamesAModuleExportedUnderItsKey()
        {
            var type = Type.GetType("Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.ModuleInit, Admin.Module.PolicyManager");

            Assert.NotNull(type);
            Assert.True(typeof(IModule).IsAssignableFrom(type));
            Assert.True(typeof(IModulePresentation).IsAssignableFrom(type));
            var export = type.GetCustomAttributes(typeof(ExportAttribute), false).Cast<ExportAttribute>().Single();
            Assert.Equal("PolicyManager", export.ContractName);
            Assert.Equal(typeof(IModule), export.ContractType);
        }
    }
}
