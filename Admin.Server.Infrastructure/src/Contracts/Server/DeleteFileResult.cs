/*
 * Returns Files as a list of string and int pairs; this contract does not define what the int
 * values mean.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Server
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class DeleteFileResult
    {
        [DataMember]
        public List<KeyValuePair<string,int>> Files { get; set; }
    }
}
