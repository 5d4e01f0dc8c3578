/*
 * Round-trip tests for string helpers. Compress followed by Decompress returns the empty, short,
 * non-ASCII and 20000-character texts unchanged. Explorer wildcards convert to LIKE patterns and
 * back.
 */
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Xunit;

namespace Dalnolio.AntiVirus.Business.Tests.DatabaseInfrastructure
{
    public class StringExtensionsTests
    {
        [Theory]
        [InlineData("")]
        [InlineData("short")]
        [InlineData("Umlaute äöü ß and € signs")]
        public void Decompress_GivesBackWhatCompressGot(string text)
        {
            Assert.Equal(text, text.Compress().Decompress());
        }

        [Fact]
        public void Decompress_GivesBackALongText()
        {
            // Builds a text of varying letters that is the same on every run.
            var text = string.Concat(Enumerable.Range(0, 20000).Select(i => (char)('a' + (i * 7919 % 26))));

            Assert.Equal(text, text.Compress().Decompress());
        }

        /// <summary>
        /// * becomes % and ? becomes _, an escaped \* becomes a literal *, and a literal % or _
        /// gets a backslash escape.
        /// </summary>
        [Theory]
        [InlineData(@"a\*b?%", @"a*b_\%")]
        [InlineData("*.exe", "%.exe")]
        [InlineData("file_1", @"file\_1")]
        public void ExplorerWildcards_TurnIntoLikePatternsAndBack(string explorer, string like)
        {
            Assert.Equal(like, explorer.ParseExplorerToLike());
            Assert.Equal(explorer, like.ParseLikeToExplorer());
        }
    }
}
