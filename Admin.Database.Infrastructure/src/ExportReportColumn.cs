namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    /// <summary>
    /// The columns a report export can hold.
    /// </summary>
    public enum ExportReportColumn
    {
        TimeStamp,
        Client,
        User,
        Sender,
        State,
        Virus,
        File,
        Archive,
        EmailSenderAddress,
        SpamLevel,
        Comment,
    }
}
