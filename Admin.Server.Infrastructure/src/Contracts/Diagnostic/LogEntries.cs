/*
 * Describes the log files of one service by id and size only; unlike the debug entry, no file
 * content travels in this message.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Diagnostic
{
    [DataContract(Namespace =  "http://contracts.dalnolio.de/mms")]
    public class LogEntries
    {
        [DataMember]
        public long ServiceId { get; set; }
        [DataMember]
        public string ServiceName { get; set; }
        [DataMember]
        public IEnumerable<Line> Lines { get; set; }

        /// <summary>
        /// This is a separate nested type from the debug entry's Line despite the same name, and it
        /// carries a size instead of bytes.
        /// </summary>
        [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
        public sealed class Line
        {
            [DataMember]
            public long LogFileId { get; set; }
            [DataMember]
            public long LogFileSize { get; set; }
        }
    }
}
