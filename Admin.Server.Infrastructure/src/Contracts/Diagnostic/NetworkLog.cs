/*
 * Pairs a file name with the file's raw bytes, so a whole file travels in one message.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Diagnostic
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public class NetworkLog
    {
        [DataMember]
        public string FileName { get; set; }
        [DataMember]
        public byte[] Content { get; set; }
    }
}
