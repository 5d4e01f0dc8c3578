/*
 * Response contract of one report history id and its date. The date is non-nullable, so an unsent
 * value becomes DateTime.MinValue.
 */
using System;
using System.Runtime.Serialization;


namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.ReportManager
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class ReportHistoryResult
    {
  
        [DataMember]
        public DateTime Date { get; set; }
        
        [DataMember]
        public int ReportHistoryId { get; set; }
    }
}
