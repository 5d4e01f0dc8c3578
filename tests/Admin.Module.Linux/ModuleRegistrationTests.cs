using System;
using System.ComponentModel.Composition;
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Xunit;

namespace Dalnolio.AntiVirus.Business.Tests.Linux
{
    public class ModuleRegistrationTests
    {
        /// <summary>
        /// The entries Bootstrapper registers for this assembly: ModuleManager finds each type by
        /// Type.GetType and resolves it as IModule under the key.
        /// </summary>
        [Theory]
        [InlineData("Postfix", "Dalnolio.AntiVirus.Business.Admin.Module.Linux.PostfixModuleInit, Admin.Module.Linux")]
        [InlineData("Squid", "Dalnolio.AntiVirus.Business.Admin.Module.Linux.SquidModuleInit, Admin.Module.Linux")]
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
