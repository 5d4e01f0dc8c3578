// Stand-in for the Blend SDK library System.Windows.Interactivity: only what the project uses.
namespace System.Windows.Interactivity
{
    /// <summary>
    /// An object that can be attached to one DependencyObject at a time.
    /// </summary>
    public interface IAttachedObject
    {
        DependencyObject AssociatedObject { get; }

        void Attach(DependencyObject dependencyObject);

        void Detach();
    }
}
