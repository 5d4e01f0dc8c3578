/*
 * Serializable entry of a backup archive, giving its folder, file name and a DbId.
 */
using System;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class BackupArchiveEntryItem
    {
        [DataMember]
        public String Folder { get; set; }

        [DataMember]
        public String FileName { get; set; }

        [DataMember]
        public int DbId { get; set; }
    }
}
