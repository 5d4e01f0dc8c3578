namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events
{
    /// <summary>
    /// Members are positional. Inserting one shifts the integer value of every later member.
    /// </summary>
    public enum NotificationBarRequestType { InfoError, Infection, Request, PendingPatch, ServerLogs, ClientLogs, Exchange, SignatureFilesUpToDate, Postfix, Squid, UnAuthServers, UnAuthClients, UnAuthExchange};
}
