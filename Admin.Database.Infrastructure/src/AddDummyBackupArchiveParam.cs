/*
 * Data contract pairing a backup job item with the name of its original machine, used to add a
 * backup archive entry.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    using System.Runtime.Serialization;

    [DataContract]
    public class AddDummyBackupArchiveParam
    {
        [DataMember]
        public BackupItem BackupJob { get; set; }

        [DataMember]
        public string OriginalMachine { get; set; }
    }
}
