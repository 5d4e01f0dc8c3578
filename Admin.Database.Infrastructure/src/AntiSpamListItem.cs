/*
 * Serializable anti-spam list entry with flags that mark it as undefined, added or deleted. It
 * supports value equality over all five properties and converts to the Exchange contract type.
 */
using System;
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Contracts = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class AntiSpamListItem
    {
        [DataMember]
        public Int32? ID
        {
            get;
            set;
        }

        [DataMember]
        public Boolean IsUndef
        {
            get;
            set;
        }

        [DataMember]
        public Boolean Deleted
        {
            get;
            set;
        }

        [DataMember]
        public Boolean Added
        {
            get;
            set;
        }

        [DataMember]
        public String Entry
        {
            get;
            set;
        }

        public AntiSpamListItem()
        {
        }

        /// <summary>
        /// Copies all five properties; item must not be null, since it is read without a check.
        /// </summary>
        public AntiSpamListItem(AntiSpamListItem item)
        {
            IsUndef = item.IsUndef;
            Deleted = item.Deleted;
            Added = item.Added;
            Entry = item.Entry;
            ID = item.ID;
        }

        /// <summary>
        /// Two items are equal when all five properties match. Entry uses ordinal, case-sensitive
        /// string comparison, so "A" and "a" differ, while two null IDs compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as AntiSpamListItem;
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return IsUndef == other.IsUndef &&
                   Deleted == other.Deleted &&
                   Added == other.Added &&
                   ID == other.ID &&
                   Entry == other.Entry;
        }

        /// <summary>
        /// Hashes the same five properties that Equals compares, so equal items give equal hashes;
        /// keep both lists in step when a property is added.
        /// </summary>
        public override int GetHashCode()
        {
            return this.CalcHash(IsUndef, Deleted, Added, Entry, ID);
        }

        /// <summary>
        /// Maps each property one to one into a new contract object, with ID going to the
        /// contract's Id.
        /// </summary>
        public Contracts.Exchange.AntiSpamListItem Convert()
        {
            return new Contracts.Exchange.AntiSpamListItem
            {
                Entry = Entry,
                IsUndef = IsUndef,
                Added = Added,
                Deleted = Deleted,
                Id = ID
            };
        }
       
    }
}
