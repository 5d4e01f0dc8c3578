/*
 * Models a content-control list entry (URL, comment, state flags, list type and tenant) as a data
 * contract with value equality, hashing, deep cloning and two-way conversion with the contracts
 * ContentCtrlListEntry. Equals and GetHashCode both work over all eight properties, so entries can
 * be matched in sets and dictionaries. DeepClone and both Convert methods also copy those same
 * eight properties. A property added here must be added to each of these methods, or it will be
 * lost on clone or round trip and ignored in comparisons.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabProfile;
using System;
using System.Runtime.Serialization;
using _Contracts = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Policy;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.PolicyManager
{
    [DataContract]
    public class ContentControlListEntry : IDeepCloneable<ContentControlListEntry>
    {
        [DataMember]
        public string Url { get; set; }

        [DataMember]
        public string Comment { get; set; }

        /// <summary>
        /// Nullable, so null, false and true are three distinct states for Equals.
        /// </summary>
        [DataMember]
        public bool? Added { get; set; }

        [DataMember]
        public DateTime? DateAdded { get; set; }

        [DataMember]
        public bool? IsUndef { get; set; }

        [DataMember]
        public bool? Deleted { get; set; }

        [DataMember]
        public Admin.Server.Infrastructure.Models.TabProfile.Type ListType { get; set; }

        [DataMember]
        public long? TenantId { get; set; }

        public override bool Equals(object obj)
        {
            var other = obj as ContentControlListEntry;

            // If parameter is null return false.
            if (other == null)
            {
                return false;
            }

            // if they are the same memory reference, then they are the same
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Nullable members compare with lifted equality: null equals only null, so Added null
            // and Added false make the entries unequal.
            return this.Url == other.Url
                && this.Comment == other.Comment
                && this.Added == other.Added
                && this.DateAdded == other.DateAdded
                && this.Deleted == other.Deleted
                && this.ListType == other.ListType
                && this.IsUndef == other.IsUndef
                && this.TenantId == other.TenantId;

        }

        public override int GetHashCode()
        {
            // Nullable bools are folded with GetValueOrDefault, so null and false hash alike. For
            // example, Added null and Added false give the same hash even though Equals tells them
            // apart, which is allowed because equal entries still get equal hashes.
            return this.CalcHash(this.Url,
                                 this.Comment,
                                 this.Added.GetValueOrDefault(),
                                 this.DateAdded,
                                 this.Deleted.GetValueOrDefault(),
                                 this.IsUndef.GetValueOrDefault(),
                                 this.ListType,
                                 this.TenantId);
        }

        /// <summary>
        /// Every member is a string, a nullable value or an enum, so copying each one gives an
        /// independent copy with no shared mutable state.
        /// </summary>
        public ContentControlListEntry DeepClone()
        {
            return new ContentControlListEntry
            {
                Url = Url,
                Comment = Comment,
                Added = Added,
                DateAdded = DateAdded,
                IsUndef = IsUndef,
                Deleted = Deleted,
                ListType = ListType,
                TenantId = TenantId
            };
        }

        /// <summary>
        /// Converts the <see cref="ContentControlListEntry"/> to <see cref="_Contracts.ContentCtrlListEntry"/>
        /// </summary>
        /// <returns></returns>
        public _Contracts.ContentCtrlListEntry Convert()
        {
            // ListType is sent as its underlying int value.
            return new _Contracts.ContentCtrlListEntry()
            {
                Added = Added,
                DateAdded = DateAdded,
                Deleted = Deleted,
                Comment = Comment,
                IsUndef = IsUndef,
                ListType = (int)ListType,
                TenantId = TenantId,
                Url = Url,
            };
        }

        /// <summary>
        /// The int ListType is cast back to the enum without a range check, so a value with no
        /// named member is kept as that raw number.
        /// </summary>
        public static ContentControlListEntry Convert(_Contracts.ContentCtrlListEntry value)
        {
            return new ContentControlListEntry()
            {
                Added = value.Added,
                DateAdded = value.DateAdded,
                Deleted = value.Deleted,
                Comment = value.Comment,
                IsUndef = value.IsUndef,
                TenantId = value.TenantId,
                ListType = (Admin.Server.Infrastructure.Models.TabProfile.Type)value.ListType,
                Url = value.Url,
            };
        }
    }
}
