/*
 * Checks CreateDiff on WebSettings. A copy made with the copy constructor gives a null diff. After
 * one change, the diff carries only the changed HttpPort, and the unchanged properties stay null,
 * so null in a diff means "not changed".
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
using Xunit;

namespace Dalnolio.AntiVirus.Business.Tests.DatabaseInfrastructure
{
    public class ObjectComparerTests
    {
        [Fact]
        public void CreateDiff_GivesNullForEqualSettingsAndOnlyTheChangedValuesOtherwise()
        {
            var loaded = new WebSettings { EnableBankGuard = true, HttpPort = "8080", UseWebTime = false };
            var edited = new WebSettings(loaded);

            Assert.Null(loaded.CreateDiff(edited));

            edited.HttpPort = "3128";
            var diff = loaded.CreateDiff(edited);

            Assert.Equal("3128", diff.HttpPort);
            Assert.Null(diff.EnableBankGuard);
            Assert.Null(diff.UseWebTime);
        }
    }
}
