/*
 * Parameters for an incident source report: the IDs to report on, a date range and a row limit.
 */
using System;
using System.Runtime.Serialization;

using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class GetReportIncidentSourceInfoParam
    {
        [DataMember]
        public IDsParam Ids { get; set; }

        /// <summary>
        /// Both bounds are nullable, so either one can be sent as null.
        /// </summary>
        [DataMember]
        public DateTime? From { get; set; }

        [DataMember]
        public DateTime? To { get; set; }

        [DataMember]
        public int Limit { get; set; }
    }
}
