/*
 * One folder entry in the backup settings: a folder name, an enabled switch and three change
 * flags.
 */
using System;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Server
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class BackupFolderItem
    {
        [DataMember]
        public string FolderName { get; set; }
        [DataMember]
        public bool IsEnabled { get; set; }
        /// <summary>
        /// Added, IsUndef and Deleted are nullable, unlike IsEnabled, so a message may leave them
        /// out entirely.
        /// </summary>
        [DataMember]
        public Boolean? Added { get; set; }
        [DataMember]
        public Boolean? IsUndef { get; set; }
        [DataMember]
        public Boolean? Deleted { get; set; }
    }
}
