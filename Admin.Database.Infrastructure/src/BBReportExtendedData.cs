/*
 * Holds four string fields of a report entry: file name, hash, process information and actions.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    public sealed class BBReportExtendedData
    {
        public string FileName { get; set; }

        public string Hash { get; set; }

        public string ProcessInfo { get; set; }

        public string Actions { get; set; }
    }
}
