/*
 * Numbers seven names from 0 to 6, ID through ClientType, with no Meta names.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;

    [Serializable]
    public enum ColumnClientmoverule
    {
        ID,
        Priority,
        IsEnabled,
        ClientPattern,
        GroupPattern,
        RuleType,
        ClientType
    }
}
