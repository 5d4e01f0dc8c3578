namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings.ViewModels
{
    /// <summary>
    /// The choices the e-mail page offers for an infected mail. Delete is stored as a cure with
    /// DeleteIfCureFails set, Nothing as ExcludeUntilReboot (see EMailSettingsItemViewModel).
    /// </summary>
    public enum EMailOptionsActionType
    {
        Clean,
        Delete,
        MoveToQuarantine,
        Nothing
    }
}
