using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabPolicy;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using _Contracts = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Policy;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.PolicyManager
{
    /// <summary>
    /// Rule entry for an allowed-program policy, with optional nested Excludes of the same type.
    /// Only members marked DataMember are serialized, so renaming one changes the contract.
    /// </summary>
    [DataContract]
    public class ApplicationControlRuleItem
    {
        /// <summary>
        /// Determines if the Rule Entry is defined for the selected NetgroupID, calculated during db import and used to decide which entries should be highlighted
        /// </summary>
        [DataMember]
        public bool IsDefinedForSelectedNetgroupID { get; set; }

        /// <summary>
        /// Gets or sets the description
        /// </summary>
        /// <value> The description.</value>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the policy name
        /// </summary>
        /// <value> The policy name.</value>
        [DataMember]
        public string PolicyName { get; set; }

        /// <summary>
        /// Gets or sets the application name
        /// </summary>
        /// <value> The application name.</value>
        [DataMember]
        public string ApplicationName { get; set; }

        /// <summary>
        /// Gets or sets the product name.
        /// </summary>
        [DataMember]
        public string ProductName { get; set; }

        /// <summary>
        /// Gets or sets the product version.
        /// </summary>
        [DataMember]
        public string Version { get; set; }

        /// <summary>
        /// Gets or sets the MD5 (Message digest) fingerprint
        /// </summary>
        /// <value> MD5 value ( e.g. 070236091631056).</value>
        [DataMember]
        public string MD5 { get; set; }

        /// <summary>
        /// Gets or sets the product name/description
        /// </summary>
        /// <value> The product name.</value>
        [DataMember]
        public string Product { get; set; }
        /// <summary>
        /// Copyright information of the file
        /// </summary>
        [DataMember]
        public string Copyright { get; set; }

        /// <summary>
        /// Gets or sets the version start
        /// </summary>
        /// <value> The version start.</value>
        [DataMember]
        public string VersionStart { get; set; }

        /// <summary>
        /// Gets or sets the version end
        /// </summary>
        /// <value> The version end.</value>
        [DataMember]
        public string VersionEnd { get; set; }

        /// <summary>
        /// Gets or sets the parent policy ID
        /// </summary>
        /// <value> The parent policy ID.</value>
        [DataMember]
        public int ParentPolicyID { get; set; }

        /// <summary>
        /// Gets or sets the file hash (md5)
        /// </summary>
        /// <value> The hash.</value>
        [DataMember]
        public string Hash { get; set; }

        /// <summary>
        /// Gets or sets the application sub path
        /// </summary>
        /// <value> The application sub path.</value>
        [DataMember]
        public int ApplicationSubPath { get; set; }

        /// <summary>
        /// Gets or sets the application path
        /// </summary>
        /// <value> The application path.</value>
        [DataMember]
        public string ApplicationPath { get; set; }

        /// <summary>
        /// Gets or sets the Vendor name of the file
        /// </summary>
        /// <value> The product vendor.</value>
        [DataMember]
        public string Vendor { get; set; }

        /// <summary>
        /// Gets or sets the use case
        /// </summary>
        /// <value> The use case.</value>
        [DataMember]
        public UseCase UseCase { get; set; }

        /// <summary>
        /// Gets or sets the list mode
        /// </summary>
        /// <value> The list mode.</value>
        [DataMember]
        public ListMode ListMode { get; set; }

        /// <summary>
        /// Gets or sets the is undef.
        /// </summary>
        /// <value> The Is Undef.</value>
        [DataMember]
        public bool IsUndef { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether added.
        /// </summary>
        [DataMember]
        public bool Added { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether deleted.
        /// </summary>
        [DataMember]
        public bool Deleted { get; set; }

        /// <summary>
        /// Gets or sets the exclusions
        /// </summary>
        /// <value> The excludes.</value>
        [DataMember]
        [CompareProperties]
        public List<ApplicationControlRuleItem> Excludes { get; set; }

        /// <summary>
        /// This is the copy constructor, and a null source leaves every member at its default.
        /// ParentPolicyID, Product and Version are not taken from the source, so they stay at their
        /// defaults.
        /// </summary>
        public ApplicationControlRuleItem(ApplicationControlRuleItem other)
        {
            if (other != null)
            {
                // object
                this.PolicyName = other.PolicyName;
                this.Description = other.Description;
                this.ApplicationPath = other.ApplicationPath;
                this.ApplicationSubPath = other.ApplicationSubPath;
                this.UseCase = other.UseCase;
                this.IsUndef = other.IsUndef;
                this.Added = other.Added;
                this.Deleted = other.Deleted;
                this.Hash = other.Hash;

                this.ApplicationName = other.ApplicationName;
                this.MD5 = other.MD5;
                this.ProductName = other.ProductName;
                this.Copyright = other.Copyright;
                this.VersionStart = other.VersionStart;
                this.VersionEnd = other.VersionEnd;
                this.Vendor = other.Vendor;
                this.Hash = other.Hash;

                this.ListMode = other.ListMode;

                this.IsDefinedForSelectedNetgroupID = other.IsDefinedForSelectedNetgroupID;
                // A null Excludes on the source stays null here instead of becoming an empty list.
                // Otherwise each exclusion goes through this same constructor, so every nesting
                // level gets new list and item objects, while the strings are shared.
                if (other.Excludes != null)
                {
                    this.Excludes = other.Excludes.Select(item => new ApplicationControlRuleItem(item)).ToList();                    
                }
            }
        }

        public ApplicationControlRuleItem()
        { }

        /// <summary>
        /// Value equality over the rule fields. ParentPolicyID, Product and Version are not
        /// compared, so items that differ only in those fields are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as ApplicationControlRuleItem;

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

            // Strings use ==, which is ordinal and case-sensitive, so "App.exe" and "app.exe"
            // differ. Excludes match only when both are null, or when both are non-null and match
            // as collections. A null list against an empty list is unequal.
            return this.PolicyName == other.PolicyName
                    && this.Description == other.Description
                    && this.UseCase == other.UseCase
                    && this.IsUndef == other.IsUndef
                    && this.Added == other.Added
                    && this.Deleted == other.Deleted
                    && this.ListMode == other.ListMode
                    && this.Hash == other.Hash

                    // non db fields
                    && this.IsDefinedForSelectedNetgroupID == other.IsDefinedForSelectedNetgroupID

                    // inherited
                    && this.ApplicationPath == other.ApplicationPath
                    && this.ApplicationSubPath == other.ApplicationSubPath
                    && this.ApplicationName == other.ApplicationName
                    && this.MD5 == other.MD5
                    && this.ProductName == other.ProductName
                    && this.Copyright == other.Copyright
                    && this.VersionStart == other.VersionStart
                    && this.VersionEnd == other.VersionEnd
                    && this.Vendor == other.Vendor
                    && this.Hash == other.Hash
                    && (
                            (this.Excludes != null && other.Excludes != null && this.Excludes.UnorderedSequenceEqual(other.Excludes))
                            || ((this.Excludes == null && other.Excludes == null))
                       );
        }

        /// <summary>
        /// Keep this field set in step with Equals. A field compared there but left out here could
        /// give equal items different hash codes and break dictionary and set lookups.
        /// </summary>
        public override int GetHashCode()
        {
            return this.CalcHash(this.PolicyName, 
                                 this.Description, 
                                 this.UseCase,
                                 this.IsUndef, 
                                 this.ApplicationSubPath, 
                                 this.ApplicationPath, 
                                 this.ListMode, 
                                 this.Added, 
                                 this.Deleted, 
                                 this.Hash, 
                                 this.ApplicationName, 
                                 this.MD5, 
                                 this.ProductName, 
                                 this.Copyright, 
                                 this.VersionStart, 
                                 this.VersionEnd, 
                                 this.Vendor, 
                                 this.Hash,
                                 this.Excludes,
                                 this.IsDefinedForSelectedNetgroupID);
        }

        /// <summary>
        /// Convert ACR Item to ServerInformation
        /// </summary>
        /// <returns></returns>
        public _Contracts.AppCtrlRule Convert()
        {
            // Enums are sent as plain ints in the contract, and the static Convert casts them
            // back.
            var item = new _Contracts.AppCtrlRule()
            {
                Copyright = this.Copyright,
                Md5 = this.MD5,
                ApplicationName = this.ApplicationName,
                ProductName = this.ProductName,
                VersionEnd = this.VersionEnd,
                VersionStart = this.VersionStart,
                Description = this.Description,
                PolicyName = this.PolicyName,
                ApplicationPath = this.ApplicationPath,
                ApplicationSubPath = (int)this.ApplicationSubPath,
                Vendor = this.Vendor,
                UseCase = (int)this.UseCase,
                IsUndef = this.IsUndef,
                Hash = this.Hash,
                IsDefinedForSelectedNetgroupId = this.IsDefinedForSelectedNetgroupID,
                ListMode = (int)this.ListMode,
                Added = this.Added,
                Deleted = this.Deleted,
                ParentPolicyId = this.ParentPolicyID,
                Product = this.Product,
                Version = this.Version
            };

            // A null Excludes is left unset on the contract. Otherwise each exclusion is converted
            // by recursion, one call per nesting level.
            if (this.Excludes != null)
            {
                item.Excludes = this.Excludes.Select(s => s.Convert()).ToList();
            }
            return item;
        }

        /// <summary>
        /// A null value throws NullReferenceException. The enum casts are unchecked, so an int with
        /// no named member becomes an unnamed enum value instead of failing. Excludes, Added,
        /// Deleted, ParentPolicyId, Product and Version are not read and keep their defaults, so a
        /// round trip through the contract loses them.
        /// </summary>
        public static ApplicationControlRuleItem Convert(_Contracts.AppCtrlRule value)
        {
            return new ApplicationControlRuleItem()
            {
                Copyright = value.Copyright,
                MD5 = value.Md5,
                ApplicationName = value.ApplicationName,
                ProductName = value.ProductName,
                VersionEnd = value.VersionEnd,
                VersionStart = value.VersionStart,
                Description = value.Description,
                PolicyName = value.PolicyName,
                ApplicationPath = value.ApplicationPath,
                ApplicationSubPath = (int)value.ApplicationSubPath,
                Vendor = value.Vendor,
                UseCase = (UseCase)value.UseCase,
                IsUndef = value.IsUndef,
                Hash = value.Hash,
                IsDefinedForSelectedNetgroupID = value.IsDefinedForSelectedNetgroupId,
                ListMode = (ListMode)value.ListMode,
            };
        }
    }
}
