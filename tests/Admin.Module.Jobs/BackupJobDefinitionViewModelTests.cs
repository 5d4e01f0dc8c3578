/*
 * Tests BackupJobDefinitionViewModel over a BackupJobDefinitionItem. Extend summarises the target
 * files, IsEnabled toggles one bit of Param, and each day check box toggles one bit of the full or
 * partial weekday mask. The setters write straight to the item, so the assertions read the item.
 */
using System.Collections.Generic;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Models;
using Dalnolio.AntiVirus.Business.Admin.Module.Jobs.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using Xunit;

namespace Dalnolio.AntiVirus.Business.Tests.Jobs
{
    public class BackupJobDefinitionViewModelTests
    {
        [Fact]
        public void ExtendListsTheTargetFilesWithoutPlaceholders()
        {
            var item = new BackupJobDefinitionItem
            {
                Files = new List<BackupFileEntry>
                {
                    new BackupFileEntry { Type = BackupFileType.Targetfile, FileName = @"%USERPROFILE%\Documents" },
                    new BackupFileEntry { Type = BackupFileType.Directory, FileName = @"C:\Temp" },
                    new BackupFileEntry { Type = BackupFileType.Targetfile, FileName = @"D:\Data" },
                }
            };

            // Only Targetfile entries are listed, joined by ", ", and the directory entry is
            // skipped. The leading %USERPROFILE%\ part is removed, leaving "Documents", while
            // "D:\Data" keeps its full path.
            Assert.Equal(@"Documents, D:\Data", new BackupJobDefinitionViewModel(new AdminSettings(), item).Extend);
        }

        [Fact]
        public void EnablingAJobKeepsItsOtherFlags()
        {
            var item = new BackupJobDefinitionItem { Param = TabBackupjob.Param.StartImmediately };
            var job = new BackupJobDefinitionViewModel(new AdminSettings(), item);

            job.IsEnabled = true;
            // Enabled is ORed into the existing flags, keeping StartImmediately; disabling clears
            // only that bit again.
            Assert.Equal(TabBackupjob.Param.Enabled | TabBackupjob.Param.StartImmediately, item.Param);

            job.IsEnabled = false;
            Assert.Equal(TabBackupjob.Param.StartImmediately, item.Param);
        }

        [Fact]
        public void DayCheckBoxesSetTheirBackupsWeekdayFlags()
        {
            var item = new BackupJobDefinitionItem();
            var job = new BackupJobDefinitionViewModel(new AdminSettings(), item);

            // A new backup runs on all seven days; each box clears or sets its own day only.
            job.IsFullMonday = false;
            // Monday is cleared and then set again, so by the assertion the full mask lacks only
            // Friday.
            job.IsFullFriday = false;
            job.IsFullMonday = true;
            // The partial mask is separate from the full one, so clearing Sunday touches only
            // PartialBackupWeekdays.
            job.IsPartialSunday = false;

            Assert.Equal(Days.All & ~Days.Friday, item.FullBackupWeekdays);
            Assert.Equal(Days.All & ~Days.Sunday, item.PartialBackupWeekdays);
        }
    }
}
