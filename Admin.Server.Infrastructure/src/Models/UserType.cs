namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;

    /// <summary>
    /// Whom a policy applies to. None and Default are Off.
    /// </summary>
    [Serializable]
    public enum UserType
    {
        Undef = 0,
        Off = 1,
        None = Off,
        Default = Off,
        Client = 2,
        User = 3,
        ClientAndUser = 4,
        Common = 5,
    }
}
