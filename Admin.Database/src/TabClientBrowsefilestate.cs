namespace Dalnolio.AntiVirus.Business.Admin.Database
{
    /// <summary>
    /// State of a file or folder listing of a client, as the server reports it in the result's State.
    /// </summary>
    internal enum TabClientBrowsefilestate
    {
        FINISHED = 2
    }
}
