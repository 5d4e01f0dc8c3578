namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.Models
{
    /// <summary>
    /// The update manager's page a notification bar request opens.
    /// </summary>
    public enum NetUpdateMgrCommands
    {
        Updates
    }
}
