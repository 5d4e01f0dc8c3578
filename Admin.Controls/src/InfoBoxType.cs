namespace Dalnolio.AntiVirus.Business.Admin.Controls
{
    /// <summary>
    /// The look of an InfoBox.
    /// </summary>
    public enum InfoBoxType
    {
        Information,
        Warning,
        Error,
        Success
    }
}
