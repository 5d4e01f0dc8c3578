/*
 * Numbers ID through ADErrorMessage from 0 to 6; IsMMSDomain is fixed at 8, so 7 has no name.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;

    [Serializable]
    public enum ColumnAdserverdomain
    {
        ID,
        Server,
        Domain,
        Name,
        Password,
        ADError,
        ADErrorMessage,
        IsMMSDomain = 8
    }
}
