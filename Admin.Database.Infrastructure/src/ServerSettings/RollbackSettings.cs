/*
 * Holds rollback settings: an optional save count and a list of rollback items. It supports deep
 * copy, value equality with a matching hash, and defaults that start with an empty item list.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ServerSettings
{
    [DataContract]
    public class RollbackSettings : IDeepCloneable<RollbackSettings>
    {
        [DataMember]
        public int? RollbackSaveCount { get; set; }

        [DataMember]
        [CompareProperties]
        public List<RollbackItem> RollbackItems { get; set; }

        /// <summary>
        /// RollbackItems must be non-null, or Select throws ArgumentNullException. Each item is
        /// copied through its own DeepClone into a new list.
        /// </summary>
        public RollbackSettings DeepClone()
        {
            return new RollbackSettings()
            {
                RollbackSaveCount = RollbackSaveCount,
                RollbackItems = RollbackItems.Select(r => r.DeepClone()).ToList(),
            };
        }

        /// <summary>
        /// The item lists are compared with the UnorderedSequenceEqual helper, not with list
        /// reference equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is RollbackSettings other)) return false;
            if (ReferenceEquals(this, obj)) return true;

            return RollbackSaveCount == other.RollbackSaveCount &&
                   RollbackItems.UnorderedSequenceEqual(other.RollbackItems);
        }

        public override int GetHashCode()
        {
            return this.CalcHash(RollbackSaveCount, RollbackItems);
        }

        /// <summary>
        /// RollbackSaveCount is left null, and only the item list starts out empty.
        /// </summary>
        public static RollbackSettings GetDefaults()
        {
            return new RollbackSettings
            {
                RollbackItems = new List<RollbackItem>()
            };
        }
    }
}
