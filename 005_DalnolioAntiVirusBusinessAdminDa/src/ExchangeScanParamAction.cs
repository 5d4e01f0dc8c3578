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
    }
}
