namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    /// <summary>
    /// How often a job runs. The numbers are the schedule modes of the server.
    /// </summary>
    public enum IntervalParamExecuteMode
    {
        Daily = 2,
        Weekly = 3,
        Monthly = 4,
        Immediately = 7,
    }
}
