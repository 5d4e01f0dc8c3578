/*
 * Request contract of two optional date bounds and two flags for hiding reports. Nothing here
 * checks that DateFrom precedes DateTo, and both flags default to false.
 */
using System;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Log
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class GetReportItemsParam
    {
        [DataMember]
        public DateTime? DateFrom { get; set; }

        [DataMember]
        public DateTime? DateTo { get; set; }

        [DataMember]
        public bool HideDependentReports { get; set; }

        [DataMember]
        public bool HideReadReports { get; set; }
    }
}
