/*
 * Request contract with optional time bounds, an int Limit and an array of netgroup ids. Limit is
 * not nullable, so an unsent value arrives as 0.
 */
using System;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Log
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class GetReportIncidentSourceInfoParam
    {
        [DataMember]
        public DateTime? From { get; set; }

        [DataMember]
        public int Limit { get; set; }

        [DataMember]
        public int[] NetgroupIds { get; set; }

        [DataMember]
        public DateTime? To { get; set; }
    }
}
