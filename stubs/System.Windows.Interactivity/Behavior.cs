// Stand-in for the Blend SDK library System.Windows.Interactivity: only what the project uses.

namespace System.Windows.Interactivity
{
    /// <summary>
    /// Base of the behaviors that Interaction.Behaviors attaches to an element.
    /// </summary>
    public abstract class Behavior : AttachedObject
    {
        internal Behavior(Type associatedType) : base(associatedType)
        {
        }
    }

    /// <summary>
    /// A behavior for elements of type T.
    /// </summary>
    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected Behavior() : base(typeof(T))
        {
        }

        protected new T AssociatedObject => (T)base.AssociatedObject;
    }
}
