/*
 * Numbers ID, MailGroupID, ReportDocumentConfigID and Recipient from 0 to 3.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;

    [Serializable]
    public enum ColumnMetareportmailgroups
    {
        ID,
        MailGroupID,
        ReportDocumentConfigID,
        Recipient
    }
}
