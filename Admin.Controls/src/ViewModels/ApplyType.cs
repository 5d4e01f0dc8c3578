namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    /// <summary>
    /// How ViewManageable.Save applies a settings page: only the changes to the selected items,
    /// the whole page to the clients of the selected group, or the whole page to the items that
    /// the caller names (the conflicting items).
    /// </summary>
    public enum ApplyType
    {
        ApplyDiff,
        ApplyClientForGroup,
        ApplyAll,

        // The names the modules use for the same three ways.
        Default = ApplyDiff,
        Client = ApplyDiff,
        ApplyForClient = ApplyDiff,
        Single = ApplyDiff,
        ForSelected = ApplyDiff,
        Group = ApplyClientForGroup,
        ForClientGroup = ApplyClientForGroup,
        AllSiblings = ApplyClientForGroup,
        AllClients = ApplyClientForGroup,
        ApplyForServer = ApplyClientForGroup,
        Custom = ApplyClientForGroup,
        All = ApplyClientForGroup
    }
}
