namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Install
{
    /// <summary>
    /// The kind of Linux or macOS install script. Sent to the server as its number.
    /// </summary>
    public enum LiMaInstallScriptType
    {
        Client = 0,
        Agent = 1,
        MacOs = 2,
    }
}
