/*
 * Tests AntiRansomwareParser.Parse, which reads a ReportItem's extended data into AntiRansomData.
 * It reports success through its bool result and the data through an out parameter. The file also
 * covers the text formatting of that data and of an Action.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.Parsers;
using Xunit;

namespace Dalnolio.AntiVirus.Business.Tests.Reports
{
    public class AntiRansomwareParserTests
    {
        [Fact]
        public void Parse_ReadsProcessesAndQuarantineOfTheReport()
        {
            // Mode "report_only" sets IsLogOnlyMode, and the doubled backslashes are JSON escapes
            // that come back single.
            var ok = AntiRansomwareParser.Parse(ReportText.Report(
                @"{""Mode"":""report_only"",""Processes"":[{""Path"":""C:\\x\\crypt.exe"",""Pid"":9}],""Quarantine"":[""C:\\doc.txt""],""Threat"":""Ransom.X""}"),
                out var data);

            Assert.True(ok);
            Assert.True(data.IsLogOnlyMode);
            Assert.Equal(@"C:\x\crypt.exe", data.Processes[0].Path);
            var text = data.ToString();
            // ToString lists the processes before the quarantined files.
            Assert.True(text.IndexOf(@"C:\x\crypt.exe") < text.IndexOf(@"C:\doc.txt"));
        }

        [Fact]
        public void Parse_ReturnsFalseAndNoData_ForMissingOrBrokenExtendedData()
        {
            // Each bad input returns false instead of throwing. The data is null after the null
            // item and after text that fails decoding.
            Assert.False(AntiRansomwareParser.Parse(null, out var data));
            Assert.Null(data);
            Assert.False(AntiRansomwareParser.Parse(new ReportItem { ExtendedData = " " }, out data));
            Assert.False(AntiRansomwareParser.Parse(new ReportItem { ExtendedData = "no base64" }, out data));
            Assert.Null(data);
            // "null" decodes into valid JSON that holds no object, which also counts as failure.
            Assert.False(AntiRansomwareParser.Parse(ReportText.Report("null"), out data));
        }

        [Fact]
        public void Action_FormatsACustomDescriptionWithItsParameters()
        {
            var action = new AntiRansomwareParser.AntiRansomData.Action { Name = "encrypt", Description = "{0} -> {1}", Parameter = new System.Collections.Generic.List<string> { "a", "b" } };

            // Description is a format string filled from Parameter in order, so " a -> b" ends the
            // text after a leading part.
            Assert.EndsWith(" a -> b", action.ToString());
        }
    }
}
