namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.Services
{
    /// <summary>
    /// The connectivity of a server endpoint as the notification bar and the connectivity dialog
    /// show it.
    /// </summary>
    public enum ServerConnectionState
    {
        None,
        Ok,
        Warn,
        Error
    }
}
