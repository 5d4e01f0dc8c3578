/*
 * Request contract pairing one Read flag with a list of report ids; an unsent flag arrives as
 * false and an unsent list as null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Log
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class MarkReportAsReadParam
    {
        [DataMember]
        public bool Read { get; set; }

        [DataMember]
        public List<int> ReportIds { get; set; }
    }
}
