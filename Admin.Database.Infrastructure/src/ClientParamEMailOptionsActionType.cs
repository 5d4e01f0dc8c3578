namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    /// <summary>
    /// What the mail scan does with an infected mail. The first three numbers follow the action
    /// bits of the mail options.
    /// </summary>
    public enum ClientParamEMailOptionsActionType
    {
        MessageOnly = 0,
        Cure = 1,
        MessageDelete = 2,
        MoveToQuarantine = 3,
        ExcludeUntilReboot = 4,
    }
}
