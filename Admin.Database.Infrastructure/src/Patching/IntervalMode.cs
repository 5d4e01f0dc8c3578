namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Patching
{
    /// <summary>
    /// When a detect job runs. Now has the number of the server's "immediately" mode.
    /// </summary>
    public enum IntervalMode
    {
        Now = 7,
    }
}
