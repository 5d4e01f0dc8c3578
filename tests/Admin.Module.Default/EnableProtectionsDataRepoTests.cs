/*
 * Exercises EnableProtectionsDataRepo, which takes a telemetry callback, an action callback and
 * the report HTML. The first test checks that the HTML is written to an .html file whose path is
 * reused, and that an empty report gives a null path. The second drives
 * EnableProtectionsDataService and records which action GUIDs reach each callback.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Dalnolio.AntiVirus.Business.Admin.Module.Default.Repo;
using Dalnolio.AntiVirus.Business.Admin.Module.Default.Services;
using Dalnolio.AntiVirus.Business.StartUpWizard.Repo;
using Xunit;

namespace Dalnolio.AntiVirus.Business.Tests.ModuleDefault
{
    public class EnableProtectionsDataRepoTests
    {
        [Fact]
        public async Task TheWizardOpensTheConsolesReportAsAnHtmlFile()
        {
            // Both callbacks do nothing here; only the third argument, the report HTML, matters
            // for this test.
            var repo = new EnableProtectionsDataRepo(_ => { }, _ => { }, "<html>report</html>");

            var path = (await repo.GetClientSecureDataAsync()).ProtectionTechnologyReport;
            try
            {
                Assert.Equal(".html", Path.GetExtension(path));
                Assert.Equal("<html>report</html>", File.ReadAllText(path));
                // A second call returns the same path rather than a new file.
                Assert.Equal(path, (await repo.GetClientSecureDataAsync()).ProtectionTechnologyReport);
            }
            finally
            {
                // The repo creates a real file on disk, so the test removes it even when an
                // assertion fails.
                File.Delete(path);
            }

            // An empty report string produces no file and a null ProtectionTechnologyReport.
            Assert.Null((await new EnableProtectionsDataRepo(_ => { }, _ => { }, string.Empty).GetClientSecureDataAsync()).ProtectionTechnologyReport);
        }

        [Fact]
        public async Task TheWizardsActionsGoThroughTheConsolesCallbacks()
        {
            var processed = new List<Guid>();
            var telemetry = new List<Guid>();
            var service = new EnableProtectionsDataService
            {
                Repo = new EnableProtectionsDataRepo(telemetry.Add, processed.Add, string.Empty)
            };

            await service.ApplyDefaultMonitorSettingsAsync();
            await service.WizardCancelStart();

            // ApplyDefaultMonitorSettingsAsync and WizardCancelStart each send one action GUID
            // through the second callback, in call order: ApplyMonitorSettings, then
            // RemoveReminder.
            Assert.Equal(new[] { MmsActionGuids.ApplyMonitorSettings, MmsActionGuids.RemoveReminder }, processed);
            // Across both calls the telemetry callback receives exactly one event.
            Assert.Single(telemetry);
        }
    }
}
