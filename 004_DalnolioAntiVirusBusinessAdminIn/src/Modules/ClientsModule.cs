namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Modules
{
    /// <summary>
    /// Values follow declaration order. Reordering changes the stored integers.
    /// </summary>
    public enum ClientsModule { Overview, SoftwareInventory, HardwareInventory, Messages }
    public enum ExchangeSettingsModule { Settings, AntiSpam }
    public enum FirewallModule { Overview, RuleSets, FirewallDefaults }
}
