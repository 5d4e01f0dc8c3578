using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Module.Default.Resources;
using Xunit;

namespace Dalnolio.AntiVirus.Business.Tests.ModuleDefault
{
    public class MenuTextsTests
    {
        /// <summary>
        /// A menu entry with an empty text is a separator, so the main menu's texts must resolve
        /// from the resources built into the module.
        /// </summary>
        [Fact]
        public void TheMainMenusLogoutEntryHasAText()
        {
            Assert.Equal("Logout", ResHelper<Res>.Get("MenuControl.Logout"));
        }
    }
}
