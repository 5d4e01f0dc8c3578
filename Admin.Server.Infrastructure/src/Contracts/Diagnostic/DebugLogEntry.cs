/*
 * Carries the debug log output of one service: the service id and name, plus a sequence of lines
 * that each pair a log file id with raw bytes.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Diagnostic
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public class DebugLogEntry
    {
        [DataMember]
        public long ServiceId { get; set; }
        [DataMember]
        public string ServiceName { get; set; }
        [DataMember]
        public IEnumerable<Line> Lines { get; set; }

        [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
        public sealed class Line
        {
            [DataMember]
            public long LogFileId { get; set; }
            [DataMember]
            public byte[] ResponseContent { get; set; }
        }
    }
}
