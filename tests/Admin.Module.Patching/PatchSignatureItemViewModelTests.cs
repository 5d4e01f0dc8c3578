using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Patching;
using Dalnolio.AntiVirus.Business.Admin.Module.Patching.ViewModels;
using Xunit;

namespace Dalnolio.AntiVirus.Business.Tests.Patching
{
    public class PatchSignatureItemViewModelTests
    {
        [Fact]
        public void TheGridsVendorColumnAndLinksShowTheSignaturesData()
        {
            var vm = new PatchSignatureItemViewModel(new PatchSignature { Vendor = "Vendor", Hyperlink = "https://example.com/patch" });

            Assert.Equal("Vendor", vm.Vendor);
            Assert.Equal("https://example.com/patch", vm.TitleUrl);
            Assert.Equal("https://example.com/patch", vm.InfoUrl);
        }
    }
}
