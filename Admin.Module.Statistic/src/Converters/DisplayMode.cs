namespace Dalnolio.AntiVirus.Business.Admin.Module.Statistic.Converters
{
    /// <summary>
    /// How a statistic page shows its data. The settings store it as an int, so the values are
    /// fixed: with nothing stored, the clients page falls back to 0 (Table), the virus and client
    /// hit lists to 1 (BarChart) and the sender hit list to 2 (PieChart).
    /// </summary>
    public enum DisplayMode
    {
        Table = 0,
        BarChart = 1,
        PieChart = 2
    }
}
