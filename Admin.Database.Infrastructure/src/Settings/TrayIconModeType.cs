namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings
{
    /// <summary>
    /// When the client shows its tray icon. The numbers follow the tray bits of the client options.
    /// </summary>
    public enum TrayIconModeType
    {
        Ever = 0,
        OnlyFirstLogin = 1,
        Never = 2,

        // Other names for the members above
        OnFirstLogon = OnlyFirstLogin,
        Hidden = Never,
    }
}
