namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    /// <summary>
    /// The output format of a report module. Sent to the server as its number.
    /// </summary>
    public enum ReportModuleFormat
    {
        Html = 0,
    }
}
