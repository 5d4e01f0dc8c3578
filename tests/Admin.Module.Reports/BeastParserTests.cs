/*
 * Tests behaviour-report parsing. BeastReportItemParsed.ToDetailsText lays out threat, processes,
 * files, registry entries and further information in that order. BeastExtensionDataParser.Parse
 * reads raw Windows paths and fails on bad input. Registry.ToString joins a key path with its
 * value name.
 */
using System;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.Parsers.Beast;
using Newtonsoft.Json;
using Xunit;

namespace Dalnolio.AntiVirus.Business.Tests.Reports
{
    public class BeastParserTests
    {
        /// <summary>
        /// One entry of each list, plus Reportstring and CanAutoWhitelist for the further
        /// information part.
        /// </summary>
        private const string Report = @"{""Threat"":""Gen.Behaviour"",""Logonly"":false,""Data"":{
            ""Processes"":[{""Path"":""C:\\a\\b.exe"",""Pid"":42}],
            ""Files"":[{""Path"":""C:\\a\\dropped.dll""}],
            ""Registry"":[{""Path"":""HKLM\\Run"",""Name"":""evil""}],
            ""Reportstring"":""sig-1"",""CanAutoWhitelist"":true}}";

        [Fact]
        public void ToDetailsText_ListsThreatProcessesFilesRegistryThenFurtherInformation()
        {
            var text = new BeastReportItemParsed(ReportText.Report(Report)).ToDetailsText();

            var threat = text.IndexOf("Gen.Behaviour", StringComparison.Ordinal);
            var process = text.IndexOf(@"C:\a\b.exe", StringComparison.Ordinal);
            var file = text.IndexOf(@"C:\a\dropped.dll", StringComparison.Ordinal);
            var registry = text.IndexOf(@"HKLM\Run (evil)", StringComparison.Ordinal);
            var signature = text.IndexOf("sig-1", StringComparison.Ordinal);
            // Requiring threat >= 0 and each later index to be greater also proves every text was
            // found, since a missing one gives -1.
            Assert.True(threat >= 0 && threat < process && process < file && file < registry && registry < signature);
            // The Pid 42 must appear in the text, though its position is not checked.
            Assert.Contains("42", text);
            // A true CanAutoWhitelist shows as "CanAutoWhitelist: True", using the bool's own
            // ToString.
            Assert.Contains("CanAutoWhitelist: True", text);
        }

        [Fact]
        public void ToDetailsText_LeavesOutCanAutoWhitelistWhenFalse()
        {
            // The Additional text is shown, while the missing CanAutoWhitelist, which reads as
            // false, is left out entirely.
            var text = new BeastReportItemParsed(ReportText.Report(@"{""Threat"":""T"",""Data"":{""Additional"":""more""}}")).ToDetailsText();

            Assert.Contains("more", text);
            Assert.DoesNotContain("CanAutoWhitelist", text);
        }

        [Fact]
        public void Parse_ReadsRawWindowsPathsAndFailsOnBrokenData()
        {
            // Single backslashes are invalid JSON escapes, yet the path comes back unchanged; a
            // file entry's ToString is its path.
            var data = BeastExtensionDataParser.Parse(ReportText.Encode(@"{""Data"":{""Files"":[{""Path"":""C:\Temp\x.dll""}]}}"));
            Assert.Equal(@"C:\Temp\x.dll", data.Data.Files[0].ToString());

            // "%%%" is not valid base64, so decoding fails before any JSON parsing.
            Assert.Throws<FormatException>(() => BeastExtensionDataParser.Parse("%%%"));
            Assert.ThrowsAny<JsonException>(() => BeastExtensionDataParser.Parse(ReportText.Encode("{\"Data\":")));
        }

        [Theory]
        [InlineData(@"HKLM\Soft", "Run", @"HKLM\Soft (Run)")]
        [InlineData(null, "Run", " (Run)")]
        [InlineData(@"HKLM\Soft", " ", @"HKLM\Soft")]
        public void Registry_JoinsPathAndName(string path, string name, string expected)
        {
            // The name goes in parentheses after the path. A null path leaves a leading space, and
            // a whitespace-only name adds nothing.
            Assert.Equal(expected, new Registry { Path = path, Name = name }.ToString());
        }
    }
}
