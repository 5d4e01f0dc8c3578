namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    /// <summary>
    /// The choices of an Exchange scan's action on a virus; each stands for a combination of the
    /// scan parameters' actions on the mail, its archives and a failed cleaning.
    /// </summary>
    public enum ExchangeScanParamAction
    {
        Protocol,
        DisinfectProtocol,
        DisinfectQuarantineMessage,
        DisinfectDeleteMessage,
        DeleteAttachment,
        Quarantine,
        DeleteMessage,

        // The Exchange settings page's names for the same choices: the same actions on the mail,
        // its archives and a failed cleaning
        Log = Protocol,
        DisinfectLog = DisinfectProtocol,
        DisinfectQuarantine = DisinfectQuarantineMessage,
        QuarantineMessage = Quarantine,
        ItemsAndArchivesNoAction = Protocol,
        ItemsAttemptToCleanVirusesDeleteNoActionIfFailedCleaning = DisinfectProtocol,
        ItemsAttemptToCleanVirusesQuarantineIfFailedCleaning = DisinfectQuarantineMessage,
        ItemsAttemptToCleanVirusesDeleteIfFailedCleaning = DisinfectDeleteMessage,
        ItemsAndArchivesMovetoQuarantineNoArchives = Quarantine,

        // Cleaning items and archives removes the infected attachment; moving items and archives
        // to quarantine takes the whole message out of the mailbox
        ItemsAndArchivesAttemptToCleanViruses = DeleteAttachment,
        ItemsAndArchivesMovetoQuarantine = DeleteMessage,
    }
}
