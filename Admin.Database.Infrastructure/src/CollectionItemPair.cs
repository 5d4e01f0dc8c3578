using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
	/// <summary>
	/// Generyczna struktura do przekazywania pary kolekcja - przedmiot.
	/// Tworzona była głównie pod parę IDsParam - IDParam.
	/// </summary>
	/// <typeparam name="TCollectionItem">Deklarowany dla kolekcji.</typeparam>
	/// <typeparam name="TItem">Deklarowany dla decydującego o iteracji przedmiotu.</typeparam>
	[DataContract]
	public class CollectionItemPair<TCollectionItem, TItem>
	{
		[DataMember]
		public List<TCollectionItem> Collection { get; set; }

		[DataMember]
		public TItem Item { get; set; }

		/// <summary>
		/// The collection is copied into a new list, so the caller's sequence can change without
		/// affecting it. A null collection throws.
		/// </summary>
		public CollectionItemPair(IEnumerable<TCollectionItem> collection, TItem item)
		{
			Collection = collection.ToList();
			Item = item;
		}

		/// <summary>
		/// Wraps a single item as a one-element list.
		/// </summary>
		public CollectionItemPair(TCollectionItem collectionItem, TItem item)
		{
			Collection = new List<TCollectionItem> { collectionItem };
			Item = item;
		}
	}
}
