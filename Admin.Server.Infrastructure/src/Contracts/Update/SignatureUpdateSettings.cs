/*
 * Data contract for signature update settings. It holds engine lists A and B as strings
 * (GetAvailableEnginesResult uses ints), a nullable P2PUpdate flag, a Schedule, a return state
 * code, and the times of the last return and the last successful update.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Update
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class SignatureUpdateSettings
    {
        [DataMember]
        public List<string> EnginesA { get; set; }
        [DataMember]
        public List<string> EnginesB { get; set; }
        [DataMember]
        public bool? P2PUpdate { get; set; }
        [DataMember]
        public int? ReturnStateMms { get; set; }
        [DataMember]
        public Schedule Schedule { get; set; }
        [DataMember]
        public DateTime? TimeReturnMms { get; set; }
        [DataMember]
        public DateTime? TimeUpdateSuccessfullyMms { get; set; }
    }
}
