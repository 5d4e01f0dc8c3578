/*
 * Asks for the listing of one path inside a backup archive, chosen by DbId and machine name, with
 * IncludeFiles deciding whether files are part of the listing.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Server
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class BrowseBackupArchiveFilesParam
    {
        [DataMember]
        public int DbId { get; set; }
        [DataMember]
        public bool IncludeFiles { get; set; }
        [DataMember]
        public string MachineName { get; set; }
        [DataMember]
        public string Path { get; set; }
    }
}
