namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    /// <summary>
    /// The weekdays a job runs on. The numbers are the day bits of the job's interval field.
    /// </summary>
    [System.Flags]
    public enum IntervalDays
    {
        None = 0,
        Monday = 8,
        Tuesday = 16,
        Wednesday = 32,
        Thursday = 64,
        Friday = 128,
        Saturday = 256,
        Sunday = 512,
        All = Monday | Tuesday | Wednesday | Thursday | Friday | Saturday | Sunday,
    }
}
