namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;

    /// <summary>
    /// Running is 0, so a default or unset value reads as Running.
    /// </summary>
    [Serializable]
    public enum ClientSearchResult
    {
        Running,
        Success,
        Error,

        // Other names for the members above
        Complete = Success,

        Canceled = 3,
    }
}
