/*
 * Numbers 23 names from ID (0) to ReportLightAgenNoConnectionToRss (23), with no Meta names.
 * MailServer is fixed at 8, so 7 is unnamed.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;

    [Serializable]
    public enum ColumnMailoptions
    {
        ID,
        ReportVirusInfections,
        ReportEPPRequests,
        ReportFirewallRequests,
        ReportClientProblems,
        ReportClientSigsOutDate,
        ReportClientSigsOutDateReportDaysLimit,
        /// <summary>
        /// ReportClientSigsOutDateReportDaysLimit is 6, so the jump to 8 skips 7; MailPort follows
        /// at 9.
        /// </summary>
        MailServer = 8,
        MailPort,
        MailSender,
        TimeSpanLimit,
        MailLimit,
        SMTPAuthMode,
        SMTPAuthUser,
        SMTPAuthPassword,
        SMTPAuthReauthenticate,
        SMTPAuthIntervalSeconds,
        SMTPAuthPop3Server,
        ReportAntiRansomware,
        ReportBankGuard,
        ReportExploitProtection,
        ReportKeyboardGuard,
        ReportLightAgenNoConnectionToRss
    }
}
