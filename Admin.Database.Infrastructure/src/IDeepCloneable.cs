namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    /// <summary>
    /// A type that returns a copy of itself which shares no mutable state with the original.
    /// </summary>
    public interface IDeepCloneable<T>
    {
        T DeepClone();
    }
}
