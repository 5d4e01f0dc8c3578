namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    /// <summary>
    /// The outcome of assigning an Active Directory group to a client group. Callers name some
    /// members by more than one name; those names share one value.
    /// </summary>
    public enum AssignAdGroupState
    {
        Error = 0,
        Scheduled = 1,
        Assinged = 2,
        Success = Assinged,
        AlreadyAssigned = 3,
    }
}
