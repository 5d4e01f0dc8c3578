/*
 * Data contract of three plain ints: a report id, a sender and a state. Unlike the nullable Sender
 * and State of BaseReportItem, these arrive as 0 when unset.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Log
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class ReportIncidentSourceInfo
    {
        [DataMember]
        public int ReportId { get; set; }

        [DataMember]
        public int Sender { get; set; }

        [DataMember]
        public int State { get; set; }
    }
}
