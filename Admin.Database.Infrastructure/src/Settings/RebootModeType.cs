namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings
{
    /// <summary>
    /// What the client does when an update needs a reboot. The numbers follow the reboot bits of
    /// the auto update field.
    /// </summary>
    public enum RebootModeType
    {
        DisplayMessageWindow = 0,
        Report = 1,
        Force = 2,
    }
}
