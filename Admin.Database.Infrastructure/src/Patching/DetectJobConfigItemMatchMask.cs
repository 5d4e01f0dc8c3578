namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Patching
{
    /// <summary>
    /// The patch properties a detect job matches on; None matches on none.
    /// </summary>
    public enum DetectJobConfigItemMatchMask
    {
        None = 0,
    }
}
