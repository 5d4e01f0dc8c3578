/*
 * Records one version entry for a server, with its date and an Invalid flag, as a data contract
 * with value equality. Equals compares ServerName and Version ignoring letter case, and
 * GetHashCode upper-cases them to match.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using System;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    using System.Runtime.Serialization;

    [DataContract]
    public class RollbackVersionItem : IDeepCloneable<RollbackVersionItem>
    {
        [DataMember]
        public string ServerName { get; set; }

        [DataMember]
        public string Version { get; set; }

        [DataMember]
        public DateTime? Date { get; set; }

        [DataMember]
        public bool? Invalid { get; set; }

        /// <summary>
        /// Reports only a change in Invalid: if it differs, a copy of the other item is returned,
        /// otherwise null, even when Version or Date differ. Example: this.Invalid false and
        /// item.Invalid true returns a clone of item; both null returns null.
        /// </summary>
        public RollbackVersionItem GetDiff(RollbackVersionItem item)
        {
            if (this.Invalid != item.Invalid) { return item.DeepClone(); }
            return null;
        }

        public RollbackVersionItem DeepClone()
        {
            return new RollbackVersionItem()
            {
                Version = this.Version,
                Date = this.Date,
                Invalid = this.Invalid,
                ServerName = this.ServerName
            };
        }

        public override bool Equals(object obj)
        {
            RollbackVersionItem item = obj as RollbackVersionItem;

            if (item == null) return false;
            if (object.ReferenceEquals(this, obj)) return true;

            if (this.ServerName.Equals(item.ServerName, StringComparison.OrdinalIgnoreCase)
                && this.Version.Equals(item.Version, StringComparison.OrdinalIgnoreCase)
                && this.Date == item.Date
                && this.Invalid == item.Invalid)
                return true;
            return false;
        }

        public override int GetHashCode()
        {
            // ToUpperInvariant makes names that differ only in case, such as "srv" and "SRV", give
            // CalcHash the same values, keeping the hash in line with the case-insensitive Equals;
            // ?. lets null names through.
            return this.CalcHash(ServerName?.ToUpperInvariant(), Version?.ToUpperInvariant(), Date, Invalid);
        }
    }
}
