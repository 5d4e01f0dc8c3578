namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Serverlog
{
    /// <summary>
    /// The columns a server log export can hold. Callers name some members by more than one name;
    /// those names share one value.
    /// </summary>
    public enum ExportServerLogColumn
    {
        Date,
        LogType,
        Type = LogType,
        MachineName,
        Message,
    }
}
