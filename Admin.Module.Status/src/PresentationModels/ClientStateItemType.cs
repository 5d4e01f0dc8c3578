namespace Dalnolio.AntiVirus.Business.Admin.Module.Status.PresentationModels
{
    /// <summary>
    /// The connection state that a slice of the dashboard's connection chart counts.
    /// </summary>
    public enum ClientStateItemType
    {
        Online,
        Offline,
        NotAuthorized,
        SyncProblems
    }
}
