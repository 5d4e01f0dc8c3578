namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Patching
{
    /// <summary>
    /// What a detect job looks for.
    /// </summary>
    public enum DetectJobType
    {
        Patching = 0,
    }
}
