namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    /// <summary>
    /// Whether application control blocks the listed applications or allows only them. Sent to the
    /// server as its number. Callers name some members by more than one name; those names share
    /// one value.
    /// </summary>
    public enum ListMode
    {
        BlackList = 0,
        Blacklist = BlackList,
        Black = BlackList,
        WhiteList = 1,
        White = WhiteList,
    }
}
