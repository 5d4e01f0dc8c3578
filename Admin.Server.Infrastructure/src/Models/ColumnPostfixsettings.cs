/*
 * Numbers 26 names from 0 to 25 with no gaps. The action names run AntiVirusAction 5,
 * LowSpamAction 6, MediumSpamAction 7 and HighSpamAction 8. Subjects follow in the same order at 9
 * to 12, bodies at 13 to 16, and ReportLowSpam to ReportHighSpam at 17 to 19.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;

    [Serializable]
    public enum ColumnPostfixsettings
    {
        NetgroupID,
        EnableAntiSpam,
        EnableAntiVirus,
        EnableWhitelist,
        EnableBlacklist,
        AntiVirusAction,
        LowSpamAction,
        MediumSpamAction,
        HighSpamAction,
        AntiVirusSubject,
        LowSpamSubject,
        MediumSpamSubject,
        HighSpamSubject,
        AntiVirusBody,
        LowSpamBody,
        MediumSpamBody,
        HighSpamBody,
        ReportLowSpam,
        ReportMediumSpam,
        ReportHighSpam,
        MetaRowversion,
        MetaUpdateTimestamp,
        MetaUpdateId,
        MetaCreateTimestamp,
        MetaCreateId,
        MetaRowGuid
    }
}
