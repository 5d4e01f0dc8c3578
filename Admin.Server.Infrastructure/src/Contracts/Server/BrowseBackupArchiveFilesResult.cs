/*
 * Returns the archive listing as a list of string arrays together with an int State, whose values
 * this contract does not define.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Server
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class BrowseBackupArchiveFilesResult
    {
        [DataMember]
        public List<string[]> Items { get; set; }
        [DataMember]
        public int State { get; set; }
    }
}
