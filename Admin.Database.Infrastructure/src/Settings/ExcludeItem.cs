/*
 * Describes one scan exclusion as a data contract and gives it value equality. Equals compares
 * Type exactly and Definition with OrdinalIgnoreCase, while GetHashCode hands Type and the
 * upper-cased Definition to CalcHash, so two items whose definitions differ only in letter case
 * compare equal and hash alike. The copy constructor duplicates every member, and the boolean
 * flags play no part in equality.
 */
using System;
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabClient;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings
{
    /// <summary>
    /// One scan exclusion. Two items are equal when Type and Definition match, the definition
    /// compared without case, so a list holds each exclusion once.
    /// </summary>
    [DataContract]
    public class ExcludeItem
    {
        [DataMember] public string Definition { get; set; }

        [DataMember] public ExcludeType Type { get; set; }

        [DataMember] public bool Added { get; set; }

        [DataMember] public bool Deleted { get; set; }

        [DataMember] public bool IsDefinedForSelectedNetgroupID { get; set; }

        [DataMember] public bool IsUndef { get; set; }

        public ExcludeItem()
        {
        }

        public ExcludeItem(ExcludeItem other)
        {
            // A null source yields an empty item: Definition null, Type at its default and every
            // flag false.
            if (other == null)
            {
                return;
            }
            Definition = other.Definition;
            Type = other.Type;
            Added = other.Added;
            Deleted = other.Deleted;
            IsDefinedForSelectedNetgroupID = other.IsDefinedForSelectedNetgroupID;
            IsUndef = other.IsUndef;
        }

        public override bool Equals(object obj)
        {
            // Added, Deleted, IsDefinedForSelectedNetgroupID and IsUndef are left out, so an item
            // flagged Deleted still equals the same exclusion without the flag.
            return obj is ExcludeItem other && Type == other.Type
                   && string.Equals(Definition, other.Definition, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            // The null-conditional call keeps a null Definition from throwing, and two items of
            // the same Type with null Definition are equal and hash alike.
            return this.CalcHash(Type, Definition?.ToUpperInvariant());
        }
    }
}
