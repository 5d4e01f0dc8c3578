using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Helpers
{
	/// <summary>
	/// Extends ObservableCollection.
	/// </summary>
	/// <typeparam name="T">T.</typeparam>
	public class ObservableCollectionEx<T> : ObservableCollection<T>
	{
		/// <summary>
		/// Initializes a new instance of the ObservableCollectionEx class.
		/// </summary>
		public ObservableCollectionEx()
		{
			
		}

		/// <summary>
		/// Initializes a new instance of the ObservableCollectionEx class.
		/// </summary>
		/// <param name="collection">A collection.</param>
		public ObservableCollectionEx(IEnumerable<T> collection)
			: base(collection)
		{

		}

		/// <summary>
		/// Replaces the content of the collection by the given collection content.
		/// </summary>
		/// <param name="collection">Replacing collection.</param>
		public void ReplaceRange(IEnumerable<T> collection)
		{
			// Items is changed directly so no per-item events fire; a single Reset is raised at
			// the end instead.
			Items.Clear();
			// The cast relies on Items being the List<T> that the base collection creates. A null
			// argument just empties the collection.
			if (collection != null)
				((List<T>)Items).AddRange(collection);
			ProcessCollectionChanged();
		}

		/// <summary>
		/// Removes the given collection content from the collection.
		/// </summary>
		/// <param name="collection">Collection to remove.</param>
		public void RemoveRange(IEnumerable<T> collection)
		{
			// A null argument throws here. Remove drops only the first equal element, and items
			// that are absent are ignored.
			foreach (T item in collection)
			{
				Items.Remove(item);
			}
			ProcessCollectionChanged();
		}

		/// <summary>
		/// Adds the given collection content to the collection.
		/// </summary>
		/// <param name="collection">Collection to add.</param>
		public void AddRange(IEnumerable<T> collection)
		{
			// A null argument leaves the collection unchanged and raises no events.
			if (collection == null)
				return;

			((List<T>)Items).AddRange(collection);
			ProcessCollectionChanged();
		}

		private void ProcessCollectionChanged()
		{
			// Count and Item[] are the names bindings watch; Reset tells views to reread the whole
			// list.
			OnPropertyChanged(new PropertyChangedEventArgs("Count"));
			OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
		}

		/// <summary>
		/// Forces calling OnCollectionChanged.
		/// </summary>
		public void Refresh()
		{
			// Raises only Reset, with no Count or Item[] notification.
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
		}
	}
}
