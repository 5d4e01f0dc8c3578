/*
 * Numbers the names ID through Content from 0 to 4, without gaps.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;

    [Serializable]
    public enum ColumnAcsettings
    {
        ID,
        ProfileID,
        Identifier,
        Type,
        Content
    }
}
