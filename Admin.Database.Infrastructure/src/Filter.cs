namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    /// <summary>
    /// Narrows a software inventory query. Sent to the server as its number.
    /// </summary>
    public enum Filter
    {
        None = 0,
    }
}
