/*
 * Checks that list edits on the client settings page reach the ClientSettings object the view
 * model wraps. The undefined-folder flag must also follow the background scan folder list as it
 * changes.
 */
using System.Collections.Generic;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
using Dalnolio.AntiVirus.Business.Admin.Module.Settings.ViewModels;
using Xunit;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabClient;

namespace Dalnolio.AntiVirus.Business.Tests.Settings
{
    public class ClientSettingsViewModelTests
    {
        [Fact]
        public void AnExcludeAddedOnThePageReachesTheSettingsThatAreApplied()
        {
            var saved = new ExcludeItem { Definition = @"C:\Data", Type = ExcludeType.Folder };
            var settings = new ClientSettings { ScanJobExcludes = new List<ExcludeItem> { saved }, BackgroundScanFolders = new List<FolderItem>() };
            var vm = new ClientSettingsViewModel(settings);
            // Marked as added so it stands for an entry typed on the page, unlike the saved one
            // already in the settings.
            var added = new ExcludeItem { Definition = @"C:\Temp", Type = ExcludeType.Folder, Added = true };

            // The view model wraps the item, but the settings list must gain the very same
            // ExcludeItem, placed after the saved one.
            vm.ScanJobExcludes.Add(new ExcludeItemViewModel(added));

            Assert.Equal(new[] { saved, added }, settings.ScanJobExcludes);
        }

        [Fact]
        public void AnUndefinedBackgroundFolderIsReportedOnlyWhileListed()
        {
            var undef = new FolderItem { Folder = @"C:\Shared", IsUndef = true };
            var settings = new ClientSettings { ScanJobExcludes = new List<ExcludeItem>(), BackgroundScanFolders = new List<FolderItem> { undef } };
            var vm = new ClientSettingsViewModel(settings);

            // The only listed folder is flagged IsUndef, so the warning is on as soon as the page
            // opens.
            Assert.True(vm.HasBackgroundScanFolderUndef);

            // Removing that folder must clear the warning and also empty the underlying settings
            // list.
            vm.BackgroundScanFolders.RemoveAt(0);

            Assert.False(vm.HasBackgroundScanFolderUndef);
            Assert.Empty(settings.BackgroundScanFolders);
        }
    }
}
