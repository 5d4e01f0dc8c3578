/*
 * Tests AMSI report parsing. AmsiExtensionDataParser.Parse decodes text built by ReportText.Encode
 * into detections, engines, machine and user data, and retries with backslashes doubled when the
 * JSON is invalid. AmsiReportItemParsed builds a details text in which the last detection comes
 * first and earlier ones form the history. DetectionJson fills the Detection template for one
 * detection.
 */
using System;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.Parsers.Amsi;
using Newtonsoft.Json;
using Xunit;

namespace Dalnolio.AntiVirus.Business.Tests.Reports
{
    public class AmsiParserTests
    {
        /// <summary>
        /// The {0}, {1} and {2} markers are replaced as plain text rather than through
        /// string.Format, whose brace handling would clash with the JSON braces. Hidden goes in
        /// unquoted as a JSON boolean.
        /// </summary>
        private const string Detection = @"{""Data"":{""Amsi"":{""ContentName"":""evil.ps1"",""Session"":7},""ProcessName"":""{0}"",""ProcessId"":42},""Result"":{""Name"":""{1}"",""Hidden"":{2}}}";

        private static string DetectionJson(string process, string infection, bool hidden) =>
            Detection.Replace("{0}", process).Replace("{1}", infection).Replace("{2}", hidden ? "true" : "false");

        [Fact]
        public void Parse_DecodesTheDetectionsOfTheReport()
        {
            var data = AmsiExtensionDataParser.Parse(ReportText.Encode(
                "{\"Detections\":[" + DetectionJson("powershell.exe", "Script.Trojan", false) + "]," +
                "\"Engines\":{\"Gdav\":{\"Name\":\"GD\",\"Version\":\"25.1\"}},\"Machine\":{\"Name\":\"PC-01\"},\"User\":{\"Name\":\"anna\"}}"));

            Assert.Single(data.Detections);
            Assert.Equal("evil.ps1", data.Detections[0].Data.Amsi.ContentName);
            // Session and ProcessId are read as long values.
            Assert.Equal(7L, data.Detections[0].Data.Amsi.Session);
            Assert.Equal(42L, data.Detections[0].Data.ProcessId);
            Assert.Equal("25.1", data.Engines.Gdav.Version);
            Assert.Equal("anna", data.User.Name);
        }

        [Fact]
        public void Parse_RetriesWithBackslashesEscaped()
        {
            // A raw Windows path is no valid JSON string; the second attempt doubles each backslash.
            var data = AmsiExtensionDataParser.Parse(ReportText.Encode(@"{""Detections"":[{""Data"":{""ProcessFileName"":""C:\Windows\ps.exe""}}]}"));

            // After the retry, each backslash is a JSON escape again, and the path comes back
            // unchanged.
            Assert.Equal(@"C:\Windows\ps.exe", data.Detections[0].Data.ProcessFileName);
        }

        [Fact]
        public void Parse_Fails_OnTextThatIsNoBase64OrNoJson()
        {
            // Text that is not base64 fails at decoding with FormatException, before any JSON is
            // read.
            Assert.Throws<FormatException>(() => AmsiExtensionDataParser.Parse("not base64!"));
            // An unterminated array decodes but fails as JSON; ThrowsAny also accepts subtypes of
            // JsonException such as JsonReaderException.
            Assert.ThrowsAny<JsonException>(() => AmsiExtensionDataParser.Parse(ReportText.Encode("{\"Detections\":[")));
        }

        [Fact]
        public void ToDetailsText_ShowsTheLastDetectionAndTheOthersAsHistory()
        {
            // The second detection is the last, so new.exe with its hidden Hidden.Threat result
            // forms the current block.
            var parsed = new AmsiReportItemParsed(ReportText.Report(
                "{\"Detections\":[" + DetectionJson("old.exe", "Old.Threat", false) + "," + DetectionJson("new.exe", "Hidden.Threat", true) + "]," +
                "\"Machine\":{\"Name\":\"PC-01\",\"OsVersion\":\"10.0\"}}"));

            var text = parsed.ToDetailsText();

            // The current block comes first; the history holds the earlier detection without its
            // infection name, and a hidden result is not named at all.
            Assert.True(text.IndexOf("new.exe", StringComparison.Ordinal) < text.IndexOf("old.exe", StringComparison.Ordinal));
            // The machine name appears in the details of a report with detections.
            Assert.Contains("PC-01", text);
            Assert.DoesNotContain("Hidden.Threat", text);
            Assert.DoesNotContain("Old.Threat", text);
        }

        [Fact]
        public void ToDetailsText_GivesTheMalformedText_ForASingleBlock()
        {
            // With an empty Detections list there is only one block. The text then falls back to
            // the malformed-report form, which omits the machine name.
            var parsed = new AmsiReportItemParsed(ReportText.Report("{\"Detections\":[],\"Machine\":{\"Name\":\"PC-01\"}}"));

            Assert.DoesNotContain("PC-01", parsed.ToDetailsText());
        }
    }
}
