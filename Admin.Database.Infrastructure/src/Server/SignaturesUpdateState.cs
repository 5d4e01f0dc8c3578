/*
 * Reports a signature update result: the date, the EnginesA and EnginesB name lists, and a return
 * code. The date and the code may be null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server
{
    [DataContract]
    public class SignaturesUpdateState
    {
        [DataMember]
        public DateTime? Date { get; set; }

        [DataMember]
        public List<string> EnginesA { get; set; }

        [DataMember]
        public List<string> EnginesB { get; set; }

        [DataMember]
        public int? ReturnState { get; set; }
    }
}
