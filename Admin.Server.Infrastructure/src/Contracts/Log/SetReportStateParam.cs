/*
 * Request contract applying one integer State value to a list of report ids; the state is a raw
 * int with no range check here.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Log
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class SetReportStateParam
    {
        [DataMember]
        public List<int> ReportIds { get; set; }

        [DataMember]
        public int State { get; set; }
    }
}
