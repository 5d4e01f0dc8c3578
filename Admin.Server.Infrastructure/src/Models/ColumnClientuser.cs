/*
 * Numbers twelve names from 0 to 11 in order; LastActiveTime is 5 and the Meta names follow from
 * 6.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;

    [Serializable]
    public enum ColumnClientuser
    {
        ID,
        UserSID,
        ClientID,
        UserSettingsID,
        UserSettingsChanged,
        LastActiveTime,
        MetaRowversion,
        MetaUpdateTimestamp,
        MetaUpdateId,
        MetaCreateTimestamp,
        MetaCreateId,
        MetaRowGuid
    }
}
