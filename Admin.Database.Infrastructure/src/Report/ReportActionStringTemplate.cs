namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report
{

    /// <summary>
    /// Containts the template to create log entries.
    /// Better called info entries, because the user can not configure this.
    /// </summary>
    public class ReportActionStringTemplate
    {
        /// <summary>
        /// The prefix for info log entries.
        /// </summary>
        public const string Prefix = "##DALNOLIOReportAction";

        /// <summary>
        /// The suffix for info log entries.
        /// </summary>
        public const string Suffix = "##";

        /// <summary>
        /// The interfix for info log entries.
        /// </summary>
        public const string Interfix = "#User#";
    }
}
