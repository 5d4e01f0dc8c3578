/*
 * Holds only two names: MachineName is 0 and Notify is 1.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;

    [Serializable]
    public enum ColumnClientnotify
    {
        MachineName,
        Notify
    }
}
