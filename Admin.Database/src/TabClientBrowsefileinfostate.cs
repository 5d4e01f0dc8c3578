namespace Dalnolio.AntiVirus.Business.Admin.Database
{
    /// <summary>
    /// State of a file information request to a client, as the server reports it in the result's State.
    /// </summary>
    internal enum TabClientBrowsefileinfostate
    {
        FINISHED = 2
    }
}
