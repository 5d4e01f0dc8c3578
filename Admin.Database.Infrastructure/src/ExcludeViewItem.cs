/*
 * An exclusion entry shown in a view: the excluded value, whether it is in use and its type,
 * compared by value across all three members.
 */
using System.Runtime.Serialization;

using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
	[DataContract]
	public class ExcludeViewItem
	{
		/// <summary>
		/// A null source produces an item with all three members null.
		/// </summary>
		public ExcludeViewItem(ExcludeViewItem item)
		{
			if (item != null)
			{
				Exclude = item.Exclude;
				IsUsed = item.IsUsed;
				Type = item.Type;
			}
		}

		public ExcludeViewItem(string newExclude, bool? newIsUsed, string newType)
		{
			Exclude = newExclude;
			IsUsed = newIsUsed;
			Type = newType;
		}

		public ExcludeViewItem()
		{ }

		[DataMember]
		public string Exclude { get; set; }

		[DataMember]
		public bool? IsUsed { get; set; }

		[DataMember]
		public string Type { get; set; }

		/// <summary>
		/// IsUsed compares as a nullable, so null equals only null and differs from both true and
		/// false.
		/// </summary>
		public override bool Equals(object obj)
		{
			var item = obj as ExcludeViewItem;
			if (item == null)
			{
				return false;
			}

			if (ReferenceEquals(this, item))
			{
				return true;
			}

			return Exclude == item.Exclude
			       && IsUsed == item.IsUsed
			       && Type == item.Type;
		}

		public override int GetHashCode()
		{
			return ObjectExtensions.CalcHash(this, Exclude, IsUsed, Type);
		}
	}
}
