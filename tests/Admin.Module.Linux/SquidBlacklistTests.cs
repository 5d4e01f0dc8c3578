using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Linux;
using Dalnolio.AntiVirus.Business.Admin.Module.Linux.ViewModels;
using Newtonsoft.Json;
using Xunit;
using Type = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabSquidblacklistitem.Type;

namespace Dalnolio.AntiVirus.Business.Tests.Linux
{
    public class SquidBlacklistTests
    {
        private static SquidSettings Loaded()
        {
            var settings = SquidSettings.GetDefault();
            settings.Blacklist.Add(new SquidBlacklistItem { ID = 1, Definition = "example.com", Type = (Type)1 });
            return settings;
        }

        /// <summary>
        /// Apply and the leave warning diff the loaded settings against Settings.Settings: entries
        /// added to the page's list and entries flagged Deleted must both reach it.
        /// </summary>
        [Fact]
        public void ListEdits_ReachTheSettingsThatAreDiffed()
        {
            var loaded = Loaded();
            var vm = new SquidSettingsViewModel(loaded.DeepClone());

            Assert.Null(ObjectComparer.CreateDiff(loaded, vm.Settings));

            vm.BlacklistItems.Add(new SquidBlacklistItemViewModel(new SquidBlacklistItem { Definition = "ads.example.org", Added = true }));
            vm.BlacklistItems.First().Deleted = true;
            var diff = ObjectComparer.CreateDiff(loaded, vm.Settings);

            Assert.Equal(2, diff.Blacklist.Count);
            Assert.True(diff.Blacklist.Single(i => i.Definition == "example.com").Deleted);
            Assert.True(diff.Blacklist.Single(i => i.Definition == "ads.example.org").Added);
        }

        /// <summary>
        /// Export writes the list as SquidBlackListImportExportModel items and import reads them
        /// back as that type.
        /// </summary>
        [Fact]
        public void ExportedList_ImportsBack()
        {
            var writer = new StringWriter();
            new JsonSerializer().Serialize(writer, new List<SquidBlackListImportExportModel> { new SquidBlackListImportExportModel((Type)2, "*.example.net") });

            var items = new JsonSerializer().Deserialize(new StringReader(writer.ToString()), typeof(List<SquidBlackListImportExportModel>)) as List<SquidBlackListImportExportModel>;

            var item = Assert.Single(items);
            Assert.Equal((Type)2, item.Type);
            Assert.Equal("*.example.net", item.Definition);
        }

        /// <summary>
        /// The add and edit dialogs stay open while the definition is empty.
        /// </summary>
        [Theory]
        [InlineData(null, false)]
        [InlineData("  ", false)]
        [InlineData("example.com", true)]
        public void Dialog_NeedsADefinition(string definition, bool expected)
        {
            var dialog = new SquidBlacklistItemDialogViewModel { Definition = definition };

            Assert.Equal(expected, dialog.IsValid());
        }
    }
}
