/*
 * Holds a server's backup settings (backup folders, four optional quota limits, a backup password
 * and a list of server names) and maps them to and from the server contract's BackupSettings. The
 * copy constructor builds a new list for each list property, so the copy and its source do not
 * share lists. GetDefault gives zero quotas and an empty folder list, and the two Convert methods
 * translate in each direction.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Server;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server
{
    [DataContract]
    public class ServerBackupSettingsItem
    {
        [DataMember]
        [CompareProperties]
        public List<BackupFolderItem> BackupFolder { get; set; }

        [DataMember]
        public int? ServerQuotaWarn { get; set; }

        [DataMember]
        public int? ServerQuotaError { get; set; }

        [DataMember]
        public int? ClientQuotaError { get; set; }

        [DataMember]
        public int? ClientQuotaWarn { get; set; }

        [DataMember, IgnoreDataMember]
        public string BackupPass { get; set; }

        [DataMember, IgnoreDataMember]
        public List<string> ServerNames { get; set; }

        public ServerBackupSettingsItem() { }

        /// <summary>
        /// Passing null gives an item with every property unset, the same as the parameterless
        /// constructor, instead of throwing.
        /// </summary>
        public ServerBackupSettingsItem(ServerBackupSettingsItem other)
        {
            if (other == null) return;

            ServerQuotaWarn = other.ServerQuotaWarn;
            ServerQuotaError = other.ServerQuotaError;
            ClientQuotaError = other.ClientQuotaError;
            ClientQuotaWarn = other.ClientQuotaWarn;
            BackupPass = other.BackupPass;
            // A new list is built, so adding or removing names on the copy leaves the source's
            // list as it was; a null list stays null.
            ServerNames = other.ServerNames != null ? new List<string>(other.ServerNames) : null;
            // Each folder is copied through DeepClone into a new list, so edits to a folder in the
            // copy stay out of the source; a null list stays null.
            BackupFolder = other.BackupFolder != null ? other.BackupFolder.Select(f => f.DeepClone()).ToList() : null;
        }

        /// <summary>
        /// All four quotas start at 0 and BackupFolder starts empty rather than null; the password
        /// and server names are left unset.
        /// </summary>
        public static ServerBackupSettingsItem GetDefault(bool init = true)
        {
            return new ServerBackupSettingsItem()
            {
                ServerQuotaWarn = 0,
                ServerQuotaError = 0,
                ClientQuotaError = 0,
                ClientQuotaWarn = 0,
                BackupFolder = new List<BackupFolderItem>()
            };
        }

        /// <summary>
        /// A null BackupFolder passes through as null because of the null-conditional call;
        /// otherwise each folder is mapped through its own Convert.
        /// </summary>
        public Admin.Server.Infrastructure.Contracts.Server.BackupSettings Convert()
        {
            var param = new Admin.Server.Infrastructure.Contracts.Server.BackupSettings()
            {
                BackupPass = BackupPass,
                ClientQuotaError = ClientQuotaError,
                ClientQuotaWarn = ClientQuotaWarn,
                ServerQuotaError = ServerQuotaError,
                ServerQuotaWarn = ServerQuotaWarn,
                BackupFolder = BackupFolder?.Select(folder => folder.Convert()).ToList(),
            };

            return param;
        }

        /// <summary>
        /// Both value and value.BackupFolder must be non-null: with no null check, a null folder
        /// list makes Select throw ArgumentNullException.
        /// </summary>
        public static ServerBackupSettingsItem Convert(Admin.Server.Infrastructure.Contracts.Server.BackupSettings value)
        {
            return new ServerBackupSettingsItem()
            {
                BackupPass = value.BackupPass,
                ServerQuotaWarn = value.ServerQuotaWarn,
                ClientQuotaWarn = value.ClientQuotaWarn,
                ClientQuotaError = value.ClientQuotaError,
                ServerQuotaError = value.ServerQuotaError,
                BackupFolder = value.BackupFolder.Select(BackupFolderItem.Convert).ToList()
            };
        }
    }
}
