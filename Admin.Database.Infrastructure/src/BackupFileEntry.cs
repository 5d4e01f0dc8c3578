/*
 * Describes one backup file by its type and name, and converts it into the BackupFile contract
 * used by jobs.
 */
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Jobs;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public sealed class BackupFileEntry
    {
        [DataMember]
        public BackupFileType Type { get; set; }

        [DataMember]
        public string FileName { get; set; }

        public static BackupFile Convert(BackupFileEntry source)
        {
            // The enum is passed on as its underlying integer value; a null source throws
            // NullReferenceException.
            return new BackupFile { Type = (int)source.Type, FileName = source.FileName };
        }
    }
}
