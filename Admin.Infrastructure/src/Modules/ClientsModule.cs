/*
 * Enums numbering the pages of the Clients, Exchange settings and Firewall modules, where several
 * names are aliases sharing one underlying value.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Modules
{
    /// <summary>
    /// Values follow declaration order. Reordering changes the stored integers.
    /// </summary>
    public enum ClientsModule { Overview, SoftwareInventory, HardwareInventory, Messages, Software = SoftwareInventory, Hardware = HardwareInventory }
    /// <summary>
    /// Common equals Settings (0) and Antispam equals AntiSpam (1), so either spelling compares
    /// equal.
    /// </summary>
    public enum ExchangeSettingsModule { Settings, AntiSpam, Common = Settings, Antispam = AntiSpam }
    /// <summary>
    /// Six aliases map onto Overview (0) or RuleSets (1). Only FirewallDefaults has the value 2.
    /// </summary>
    public enum FirewallModule { Overview, RuleSets, FirewallDefaults, State = Overview, Rulesets = RuleSets, Rules = Overview, DetailTabFirewallOverview = Overview, DetailTabFirewallRuleSets = RuleSets, CaptionUI = RuleSets }
}
