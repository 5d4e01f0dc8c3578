/*
 * Response contract with a single list of ReportItem entries, each carrying its own ParentReportId
 * and HasChildren members.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Log
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public class LoadChildrenResult
    {
        [DataMember]
        public List<ReportItem> ReportItems { get; set; }
    }
}
