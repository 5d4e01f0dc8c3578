namespace Dalnolio.AntiVirus.Business.Admin.Controls.Behaviors
{
    /// <summary>
    /// A grid item with an id that stays the same across reloads, so RadGridViewSettings can
    /// remember which rows were expanded.
    /// </summary>
    public interface IUniqueID
    {
        string UniqueID { get; }
    }
}
