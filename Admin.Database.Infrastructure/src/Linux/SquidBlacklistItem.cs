/*
 * A Squid blacklist entry with value equality over all six fields, including the IsUndef, Deleted
 * and Added state flags. Two entries are equal only when both their content and their state match.
 */
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabSquidblacklistitem;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Linux
{
	[DataContract]
	public class SquidBlacklistItem
	{
		[DataMember]
		public string Definition { get; set; }
		[DataMember]
		public int? ID { get; set; }
		[DataMember]
		public Type Type { get; set; }
		[DataMember]
		public bool IsUndef { get; set; }
		[DataMember]
		public bool Deleted { get; set; }
		[DataMember]
		public bool Added { get; set; }

		public SquidBlacklistItem()
		{
		}

		/// <summary>
		/// When other is null, every field keeps its default: a null Definition and ID, and false
		/// flags.
		/// </summary>
		public SquidBlacklistItem(SquidBlacklistItem other)
		{
			if (other != null)
			{
				Definition = other.Definition;
				Type = other.Type;
				IsUndef = other.IsUndef;
				Deleted = other.Deleted;
				Added = other.Added;
				ID = other.ID;
			}
		}

		public override bool Equals(object obj)
		{
			if (!(obj is SquidBlacklistItem other)) return false;
			// The class does not overload ==, so this is a reference check that skips the field
			// comparison.
			if (this == other) return true;

			return Definition == other.Definition &&
			       Type == other.Type &&
			       Deleted == other.Deleted &&
			       Added == other.Added &&
			       ID == other.ID &&
			       IsUndef == other.IsUndef;
		}

		public override int GetHashCode()
		{
			// Hashes the same six fields that Equals compares, so equal items get the same hash.
			return this.CalcHash(Definition, Type, IsUndef, Deleted, Added, ID);
		}
	}
}
