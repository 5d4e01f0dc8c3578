/*
 * One web content category setting: a tag plus nullable enabled and conflict flags. It offers a
 * deep clone, value equality over all three fields with a hash built from the same fields, and
 * conversion in both directions with the ContentCtrlCategory contract type. WebContentSettings
 * uses these members to compare, clone and convert its category list.
 */
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Policy;

namespace Dalnolio.AntiVirus.Business.Admin.Database.PolicyManager.Infrastructure
{
    /// <summary>
    /// Web content category item
    /// </summary>
    [DataContract]
    public sealed class WebContentCategoryItem : IDeepCloneable<WebContentCategoryItem>
    {
        #region data members

        [DataMember]
        public string CategoryTag { get; set; }

        [DataMember]
        public bool? IsEnabled { get; set; }

        [DataMember]
        public bool? IsConflict { get; set; }
        #endregion

        #region methods

#pragma warning disable 1591
        #region public methods

        /// <summary>
        /// All three members are a string or nullable bools, so copying them yields an object that
        /// shares no mutable state with the source.
        /// </summary>
        public WebContentCategoryItem DeepClone()
        {
            return new WebContentCategoryItem { CategoryTag = CategoryTag, IsConflict = IsConflict, IsEnabled = IsEnabled };
        }
        #endregion

        public override bool Equals(object obj)
        {
            // A null or a different type fails the as cast and returns false before any field is
            // read.
            var other = obj as WebContentCategoryItem;
            if (other == null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;

            // Nullable bools match only when both are null or both hold the same value, so null
            // and false differ. The tag comparison is ordinal and case-sensitive.
            return CategoryTag == other.CategoryTag &&
                   IsEnabled == other.IsEnabled &&
                   IsConflict == other.IsConflict;
        }

        /// <summary>
        /// Hashes the same three fields that Equals compares, so equal items produce equal hashes
        /// in dictionaries and sets.
        /// </summary>
        public override int GetHashCode()
        {
            return this.CalcHash(CategoryTag, IsEnabled, IsConflict);
        }

        /// <summary>
        /// Maps field for field, so converting and then converting back with the static overload
        /// restores all three values.
        /// </summary>
        public ContentCtrlCategory Convert()
        {
            return new ContentCtrlCategory
                       {
                           CategoryTag = CategoryTag,
                           IsConflict = IsConflict,
                           IsEnabled = IsEnabled
                       };
        }

        /// <summary>
        /// The value must be non-null. Each field is copied as is, with no defaults filled in for
        /// nulls.
        /// </summary>
        public static WebContentCategoryItem Convert(ContentCtrlCategory value)
        {
            return new WebContentCategoryItem
                       {
                           CategoryTag = value.CategoryTag,
                           IsConflict = value.IsConflict,
                           IsEnabled = value.IsEnabled
                       };
        }
#pragma warning restore 1591
        #endregion
    }
}
