namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.Models
{
    /// <summary>
    /// The clients module's page a notification bar request opens.
    /// </summary>
    public enum ClientsCommands
    {
        AdminAccess
    }
}
