namespace Dalnolio.AntiVirus.Business.Admin.Database
{
    /// <summary>
    /// State of a device listing of a client, as the server reports it in the result's State.
    /// </summary>
    internal enum TabClientDevicesstate
    {
        FINISHED = 2
    }
}
