/*
 * Tests ReportDefinitionViewModel. Language maps the stored hyphenated culture string to a
 * LanguageCode, whose members use an underscore, and back again, falling back to en_US for an
 * unknown code. Edits to Modules are mirrored into ReportDefinition.Modules in order.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Module.ReportManager.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using Xunit;

namespace Dalnolio.AntiVirus.Business.Tests.ReportManager
{
    public class ReportDefinitionViewModelTests
    {
        [Theory]
        [InlineData("pt-BR", LanguageCode.pt_BR)]
        [InlineData("zh-CN", LanguageCode.zh_CN)]
        [InlineData("xx", LanguageCode.en_US)]
        public void Language_ReadsTheHyphenCode_AndFallsBackToEnglish(string stored, LanguageCode expected)
        {
            // "xx" matches no LanguageCode, so the getter returns en_US rather than failing.
            var vm = new ReportDefinitionViewModel(new ReportDefinition { Language = stored });

            Assert.Equal(expected, vm.Language);
        }

        [Fact]
        public void Language_IsWrittenBackWithAHyphen()
        {
            var definition = new ReportDefinition { Language = "pt-BR" };
            var vm = new ReportDefinitionViewModel(definition);

            // pt_PT is stored as "pt-PT", with the underscore of the enum name turned into a
            // hyphen.
            vm.Language = LanguageCode.pt_PT;

            Assert.Equal("pt-PT", definition.Language);
        }

        [Fact]
        public void Modules_EditsReachTheDefinitionInOrder()
        {
            var first = new ReportModuleDefinition { ModuleInfo = new ReportModuleInfo { BaseQueryID = 1 } };
            var second = new ReportModuleDefinition { ModuleInfo = new ReportModuleInfo { BaseQueryID = 2 } };
            // GetDefault("de-DE") starts with no modules: after first is added and index 0 is
            // removed, only second remains.
            var definition = ReportDefinition.GetDefault("de-DE");
            definition.Modules.Add(first);
            var vm = new ReportDefinitionViewModel(definition);

            vm.Modules.Add(new ReportModuleDefinitionViewModel(second));
            // Removing index 0 drops first from the model as well, so both the add and the remove
            // reach the definition.
            vm.Modules.RemoveAt(0);

            Assert.Equal(new[] { second }, definition.Modules);
        }
    }
}
