namespace Dalnolio.AntiVirus.Business.Admin.Database
{
    /// <summary>
    /// State of a group's assignment to an Active Directory group, as the server reports it in
    /// AdState.
    /// </summary>
    internal enum TabNetgroupadstate
    {
        SCHEDULED = 1,
        ASSIGNED = 2
    }
}
