/*
 * Request listing the job Ids to fetch plus a Verbose flag; an omitted Ids element deserializes as
 * null, not as an empty list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Jobs
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class GetJobsParam
    {
        [DataMember]
        public List<int> Ids { get; set; }

        [DataMember]
        public bool Verbose { get; set; }
    }
}
