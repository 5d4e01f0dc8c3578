/*
 * Serializable argument pairing one scan job with the list of netgroup IDs it is to be added for.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class AddScanJobsParam
    {
        [DataMember]
        public List<IDParam> NetgroupIDs { get; set; }
        [DataMember]
        public JobItem Job { get; set; }        
    }
}
