namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    /// <summary>
    /// Whether internet use is allowed on a day or in an hour.
    /// </summary>
    public enum RestrictedState
    {
        Allowed = 0,
        Restricted = 1,
    }
}
