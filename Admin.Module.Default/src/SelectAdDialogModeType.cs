namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels
{
    /// <summary>
    /// Manual: the group is bound to Active Directory without a path; Assign: to the chosen
    /// Active Directory path.
    /// </summary>
    public enum SelectAdDialogModeType
    {
        Manual,
        Assign
    }
}
