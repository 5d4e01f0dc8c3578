namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    /// <summary>
    /// What happens to a blocked application that is put on the blacklist. Sent to the server as
    /// its number.
    /// </summary>
    public enum BlacklistAction
    {
        BlockAndReplace = 0,
    }
}
