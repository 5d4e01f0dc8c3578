/*
 * One entry returned by a file or folder listing: its name, its FileFolderType and whether it has
 * subfolders.
 */
using System;
using System.Runtime.Serialization;
using Path = System.IO.Path;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class FileFolderResultItem
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool HasSubFolders { get; set; }

        [DataMember]
        public FileFolderType Type { get; set; }
    }
}
