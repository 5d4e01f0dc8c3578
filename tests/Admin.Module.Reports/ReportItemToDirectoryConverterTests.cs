/*
 * Tests ReportItemToDirectoryConverter.Convert, which gives the text for a report's directory
 * column. For a device-control report, it lists friendly names from the item elements of
 * ExtendedData. For a Guard report, it gives the folder of FileName.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.Converters;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using Xunit;

namespace Dalnolio.AntiVirus.Business.Tests.Reports
{
    public class ReportItemToDirectoryConverterTests
    {
        [Fact]
        public void Convert_ListsTheDeviceNamesOfADeviceControlReport()
        {
            var report = new ReportItem
            {
                Sender = TabReport.Sender.DeviceControl,
                ExtendedData = "<item><data type=\"1\"><friendlyname>Stick</friendlyname></data></item>\n" +
                               "<item><data type=\"0\"><friendlyname>App</friendlyname></data></item>\n" +
                               "<item><data type=\"1\"><friendlyname>Camera</friendlyname></data></item>"
            };

            // Only items whose data type is "1" are listed, joined by ", ", so the type "0" item
            // App is skipped.
            Assert.Equal("Stick, Camera", ReportItemToDirectoryConverter.Convert(report));
        }

        [Fact]
        public void Convert_ListsEachDeviceOfItemsOnOneLine()
        {
            // With no newline between the items, each is still found, so the converter does not
            // depend on line breaks.
            var report = new ReportItem
            {
                Sender = TabReport.Sender.DeviceControl,
                ExtendedData = "<item><data type=\"1\"><friendlyname>Stick</friendlyname></data></item>" +
                               "<item><data type=\"1\"><friendlyname>Camera</friendlyname></data></item>"
            };

            Assert.Equal("Stick, Camera", ReportItemToDirectoryConverter.Convert(report));
        }

        [Fact]
        public void Convert_GivesTheFolderOfAScannedFile()
        {
            var report = new ReportItem { Sender = TabReport.Sender.Guard, FileName = @"C:\Users\x\evil.exe" };

            // The file name is dropped, leaving the folder without a trailing backslash.
            Assert.Equal(@"C:\Users\x", ReportItemToDirectoryConverter.Convert(report));
        }
    }
}
