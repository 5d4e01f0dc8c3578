/*
 * Moves the bytes of a single log file in one message, addressed by the pair of service id and log
 * file id.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Diagnostic
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public class LogFileTransferData
    {
        [DataMember]
        public long ServiceId { get; set; }
        [DataMember]
        public long LogFileId { get; set; }
        [DataMember]
        public byte[] ResponseContent { get; set; }
    }
}
