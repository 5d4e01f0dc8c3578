namespace Dalnolio.AntiVirus.Business.Admin.Controls.Helpers
{
    /// <summary>
    /// Reads the resource strings of an assembly by key, e.g. "Common.Yes".
    /// </summary>
    public interface IResHelper
    {
        string this[string key] { get; }
    }
}
