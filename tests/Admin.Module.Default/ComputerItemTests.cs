/*
 * Checks two derived properties of ComputerItem. ActivationName prefers the host part of Name and
 * falls back to Adress when Name is null or empty. The warning flag depends on Activated, which
 * NetgroupID turns on, and on IsAuthorized.
 */
using Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels;
using Xunit;

namespace Dalnolio.AntiVirus.Business.Tests.ModuleDefault
{
    public class ComputerItemTests
    {
        [Theory]
        [InlineData("pc01.corp.local", "10.0.0.1", "pc01")]
        [InlineData("pc01", "10.0.0.1", "pc01")]
        [InlineData("", "10.0.0.1", "10.0.0.1")]
        [InlineData(null, "10.0.0.1", "10.0.0.1")]
        public void AFoundComputerIsActivatedUnderItsHostNameOrElseItsAddress(string name, string address, string activationName)
        {
            // "pc01.corp.local" yields "pc01", so the name is cut at its first dot; the address is
            // used only when the name is blank.
            Assert.Equal(activationName, new ComputerItem { Name = name, Adress = address }.ActivationName);
        }

        [Fact]
        public void OnlyAnActivatedComputerThatIsNotAuthorizedIsWarnedAbout()
        {
            var item = new ComputerItem();
            Assert.False(item.Activated);
            Assert.False(item.ShowNotAuthorizedWarning);

            // Assigning NetgroupID 7 is enough to make the item count as activated, and an
            // activated item that is not yet authorized shows the warning.
            item.NetgroupID = 7;
            Assert.True(item.Activated);
            Assert.True(item.ShowNotAuthorizedWarning);

            item.IsAuthorized = true;
            Assert.False(item.ShowNotAuthorizedWarning);
        }
    }
}
