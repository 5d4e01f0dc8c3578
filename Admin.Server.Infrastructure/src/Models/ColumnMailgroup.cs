/*
 * Numbers ID, Name, Recipients and UseForAlertMsgs from 0 to 3.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;

    [Serializable]
    public enum ColumnMailgroup
    {
        ID,
        Name,
        Recipients,
        UseForAlertMsgs
    }
}
