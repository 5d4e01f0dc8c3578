namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.Models
{
    /// <summary>
    /// The server module's pages a notification bar request opens.
    /// </summary>
    public enum ServerCommands
    {
        SubnetServers,
        VirusScanning
    }
}
