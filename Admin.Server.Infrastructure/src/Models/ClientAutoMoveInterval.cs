/*
 * Declares three serializable interval values: Hourly 0, Daily 1, Weekly 2.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;

    [Serializable]
    public enum ClientAutoMoveInterval
    {
        Hourly,
        Daily,
        Weekly
    }
}
