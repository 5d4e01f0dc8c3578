/*
 * Web content control policy: a category list, a list of entries, the ask/notify and HTTP audit
 * flags, and a user type. It provides value equality, a hash over the same members, defaults built
 * around a category list supplied by the caller, a deep clone, and conversion in both directions
 * with ContentCtrlSettings, where the user type travels as a nullable int.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.PolicyManager;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Policy;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Database.PolicyManager.Infrastructure
{
    [DataContract]
    public class WebContentSettings : IDeepCloneable<WebContentSettings>
    {
        [DataMember, CompareProperties]
        public List<WebContentCategoryItem> Categories { get; set; }

        [DataMember]
        public bool? AskNotify { get; set; }

        [DataMember]
        public bool? AuditHttp { get; set; }

        [DataMember, CompareProperties]
        public List<ContentControlListEntry> ListItems { get; set; }

        /// <summary>
        /// Convert maps this value to and from ContentCtrlSettings.UserType.
        /// </summary>
        [DataMember]
        public UserType? Settings { get; set; }

        #region Methods

#pragma warning disable 1591
        public override bool Equals(object obj)
        {
            var other = obj as WebContentSettings;
            if (other == null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;

            // The scalar flags are checked first with nullable ==, where null matches only null,
            // and && stops at the first mismatch before any list work. The two lists then go to
            // the UnorderedSequenceEqual extension, which works from each element's own Equals.
            return AskNotify == other.AskNotify &&
                   AuditHttp == other.AuditHttp &&
                   Settings == other.Settings &&
                   Categories.UnorderedSequenceEqual(other.Categories) && 
                   ListItems.UnorderedSequenceEqual(other.ListItems);
        }

        public override int GetHashCode()
        {
            // Covers the same five members that Equals compares.
            return this.CalcHash(Categories, AskNotify, AuditHttp, Settings, ListItems);
        }

        /// <summary>
        /// The given list is stored as is, not copied, so the caller and the result share it.
        /// ListItems starts empty, and both flags start true.
        /// </summary>
        public static WebContentSettings GetDefaults(List<WebContentCategoryItem> categories)
        {
            return new WebContentSettings()
            {
                AskNotify = true,
                AuditHttp = true,
                Categories = categories,
                Settings = UserType.Default,
                ListItems = new List<ContentControlListEntry>()
            };
        }

        public WebContentSettings DeepClone()
        {
            // The scalar values are copied directly. Both lists go through the Clone extension, so
            // they are not assigned by reference.
            return new WebContentSettings()
            {
                AskNotify = AskNotify,
                AuditHttp = AuditHttp,
                Categories = Categories.Clone(),
                Settings = Settings,
                ListItems = ListItems.Clone()
            };
        }

        public ContentCtrlSettings Convert()
        {
            // Both lists start empty and are replaced only when the source list is non-null. A
            // null Categories therefore yields an empty list, never null, in the contract.
            var value = new ContentCtrlSettings()
            {
                AskNotify = AskNotify,
                AuditHttp = AuditHttp,
                UserType = (int?)Settings,
                ListEntries = new List<ContentCtrlListEntry>(),
                Categories = new List<ContentCtrlCategory>(),
            };
            if (Categories != null)
            {
                value.Categories = Categories.Select(c => c.Convert()).ToList();
            }

            if (ListItems != null)
            {
                value.ListEntries = ListItems.Select(e => e.Convert()).ToList();
            }

            return value;
        }

        /// <summary>
        /// The value must be non-null. The cast from int? keeps null and passes unknown numbers
        /// unchanged.
        /// </summary>
        public static WebContentSettings Convert(ContentCtrlSettings value)
        {
            // As in the forward direction, null lists in the contract come back as empty lists, so
            // a round trip never restores a null list.
            var row = new WebContentSettings()
            {
                AskNotify = value.AskNotify,
                AuditHttp = value.AuditHttp,
                Settings = (UserType?)value.UserType,
                Categories = new List<WebContentCategoryItem>(),
                ListItems = new List<ContentControlListEntry>()
            };
            if (value.Categories != null)
            {
                row.Categories = value.Categories.Select(WebContentCategoryItem.Convert).ToList();
            }

            if (value.ListEntries != null)
            {
                row.ListItems = value.ListEntries.Select(ContentControlListEntry.Convert).ToList();
            }

            return row;
        }

#pragma warning restore 1591

        #endregion
    }
}
