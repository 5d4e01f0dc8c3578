namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.Models
{
    /// <summary>
    /// The reports module's pages a notification bar request opens.
    /// </summary>
    public enum ReportsCommands
    {
        ReportsGridView,
        InstantReports
    }
}
