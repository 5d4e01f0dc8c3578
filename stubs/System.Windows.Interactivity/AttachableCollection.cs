// Stand-in for the Blend SDK library System.Windows.Interactivity: only what the project uses.
using System.Collections.Specialized;
using System.Linq;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// A collection of attached objects that attaches its items to the collection's own associated
    /// object, including items added later.
    /// </summary>
    public abstract class AttachableCollection<T> : FreezableCollection<T>, IAttachedObject
        where T : DependencyObject, IAttachedObject
    {
        protected AttachableCollection()
        {
            ((INotifyCollectionChanged)this).CollectionChanged += OnCollectionChanged;
        }

        public DependencyObject AssociatedObject { get; private set; }

        public void Attach(DependencyObject dependencyObject)
        {
            if (dependencyObject == AssociatedObject)
            {
                return;
            }

            if (AssociatedObject != null)
            {
                throw new InvalidOperationException("The collection is already attached to another object.");
            }

            AssociatedObject = dependencyObject;
            foreach (var item in this)
            {
                item.Attach(dependencyObject);
            }
        }

        public void Detach()
        {
            foreach (var item in this)
            {
                item.Detach();
            }

            AssociatedObject = null;
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (AssociatedObject == null)
            {
                return;
            }

            // Clear raises a Reset whose OldItems is null, so here the cleared items stay
            // attached; the Blend collection detaches them.
            foreach (var item in e.OldItems?.OfType<T>() ?? Enumerable.Empty<T>())
            {
                item.Detach();
            }

            foreach (var item in e.NewItems?.OfType<T>() ?? Enumerable.Empty<T>())
            {
                item.Attach(AssociatedObject);
            }
        }
    }
}
