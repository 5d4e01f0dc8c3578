namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    /// <summary>
    /// What the file and folder selector picks on a client.
    /// </summary>
    public enum ClientItemSelectorType
    {
        Undef,
        File,
        Folder,
        FolderOnly,
        Drive,
        Process,
        Path,
        DenyFile,
        ClientsOrGroups,
        FolderSelectorDialog
    }
}
