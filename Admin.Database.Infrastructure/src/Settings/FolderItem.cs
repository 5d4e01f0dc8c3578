/*
 * Holds one background-scan folder path and its state flags, which the copy constructor duplicates
 * member by member. Equality and hashing use only the folder path, ignoring case.
 */
using System;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings
{
    /// <summary>
    /// One folder of the background scan. Two items are equal when their folders match without
    /// case, so a list holds each folder once.
    /// </summary>
    [DataContract]
    public class FolderItem
    {
        [DataMember] public string Folder { get; set; }

        [DataMember] public bool Added { get; set; }

        [DataMember] public bool Deleted { get; set; }

        [DataMember] public bool IsDefinedForSelectedNetgroupID { get; set; }

        [DataMember] public bool IsUndef { get; set; }

        public FolderItem()
        {
        }

        public FolderItem(FolderItem other)
        {
            // A null source leaves Folder null and every flag false.
            if (other == null)
            {
                return;
            }
            Folder = other.Folder;
            Added = other.Added;
            Deleted = other.Deleted;
            IsDefinedForSelectedNetgroupID = other.IsDefinedForSelectedNetgroupID;
            IsUndef = other.IsUndef;
        }

        public override bool Equals(object obj)
        {
            // The flags play no part, so "C:\Temp" with Added set equals "c:\temp" with Deleted
            // set.
            return obj is FolderItem other && string.Equals(Folder, other.Folder, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            // Upper-casing makes case variants of a path hash alike, matching Equals; a null
            // Folder hashes to 0.
            return Folder?.ToUpperInvariant().GetHashCode() ?? 0;
        }
    }
}
