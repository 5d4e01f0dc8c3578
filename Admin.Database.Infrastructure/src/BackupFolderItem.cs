/*
 * Holds one folder entry of a backup setup: its name, an enabled flag and three nullable state
 * flags. It compares by value and can make a deep copy. It converts to and from the server
 * contract type of the same name, copying all five properties unchanged in both directions.
 */
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using ServerContracts = global::Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Server;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract()]
    public class BackupFolderItem : IDeepCloneable<BackupFolderItem>
    {
        [DataMember()]
        public string FolderName { get; set; }
        [DataMember()]
        public bool IsEnabled { get; set; }
        [DataMember()]
        public bool? Added { get; set; }
        [DataMember()]
        public bool? IsUndef { get; set; }
        [DataMember()]
        public bool? Deleted { get; set; }

        /// <summary>
        /// Compares all five properties by value. Because of the `as` cast, null or any object that
        /// is not a BackupFolderItem compares unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var o = obj as BackupFolderItem;
            if (o == null) return false;

            if (System.Object.ReferenceEquals(this, o))
                return true;

            bool result = FolderName == o.FolderName &&
                 IsEnabled == o.IsEnabled &&
                 Added == o.Added &&
                 Deleted == o.Deleted &&
                 IsUndef == o.IsUndef;

            return result;
        }

        /// <summary>
        /// Null flags are hashed as false. So an item with Added null and one with Added false
        /// share a hash yet compare unequal under Equals, which the hash contract allows.
        /// </summary>
        public override int GetHashCode()
        {
            return this.CalcHash(FolderName,
              IsEnabled,
              Added ?? false,
              Deleted ?? false,
              IsUndef ?? false);
        }
        /// <summary>
        /// Every property is a string, bool or bool?, so copying them gives an item that shares no
        /// mutable state with the source.
        /// </summary>
        public BackupFolderItem DeepClone()
        {
            return new BackupFolderItem()
            {
                FolderName = this.FolderName,
                IsEnabled = this.IsEnabled,
                Added = this.Added,
                Deleted = this.Deleted,
                IsUndef = this.IsUndef
            };
        }

        public ServerContracts.BackupFolderItem Convert()
        {
            return new ServerContracts.BackupFolderItem()
            {
                Deleted = this.Deleted,
                Added = this.Added,
                FolderName = this.FolderName,
                IsEnabled = this.IsEnabled,
                IsUndef = this.IsUndef
            };
        }

        internal static BackupFolderItem Convert(ServerContracts.BackupFolderItem folder)
        {
            return new BackupFolderItem()
            {
                Deleted = folder.Deleted,
                FolderName = folder.FolderName,
                IsUndef = folder.IsUndef,
                Added = folder.Added,
                IsEnabled = folder.IsEnabled
            };
        }
    }
}
