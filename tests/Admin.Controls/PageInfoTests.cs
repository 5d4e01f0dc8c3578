/*
 * Checks the page size and margins PageInfo gives for each orientation. Portrait is 793 wide and
 * 1122 high, with margins 40 left and right and 20 top and bottom. Landscape swaps both the sides
 * and the margin pairs.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls.Printing;
using Xunit;

namespace Dalnolio.AntiVirus.Business.Tests.Controls
{
    public class PageInfoTests
    {
        [Fact]
        public void PortraitPageLeavesTheDocumentedMargins()
        {
            var page = new PageInfo(PageOrientation.Portrait);

            Assert.Equal(793, page.MediaWidth);
            Assert.Equal(1122, page.MediaHeight);
            // The margins are compared as one array in the order left, top, right, bottom.
            Assert.Equal(new[] { 40, 20, 40, 20 }, new[] { page.MarginLeft, page.MarginTop, page.MarginRight, page.MarginBottom });
        }

        [Fact]
        public void LandscapePageSwapsTheSidesAndMargins()
        {
            var page = new PageInfo(PageOrientation.Landscape);

            Assert.Equal(1122, page.MediaWidth);
            Assert.Equal(793, page.MediaHeight);
            Assert.Equal(new[] { 20, 40, 20, 40 }, new[] { page.MarginLeft, page.MarginTop, page.MarginRight, page.MarginBottom });
        }
    }
}
