namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Statistic
{
    /// <summary>
    /// The series of the report statistics.
    /// </summary>
    public enum ReportStatisticType
    {
        Infected,
        UpdateError,
        UpdateRequests,
    }
}
