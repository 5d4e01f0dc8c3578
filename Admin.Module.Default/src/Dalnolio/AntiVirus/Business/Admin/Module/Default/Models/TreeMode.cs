namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.Models
{
    /// <summary>
    /// Which tree the client tree view shows; stored as an int in the admin settings' TreeMode,
    /// where 0 is the client tree and any other value the server tree.
    /// </summary>
    public enum TreeMode
    {
        Client = 0,
        Server = 1
    }
}
