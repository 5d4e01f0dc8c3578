/*
 * Request contract with paging limit and offset ints; neither is range-checked here, so 0 or
 * negative values pass through.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.ReportManager
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class GetReportDefinitionsParam
    {
        [DataMember]
        public int PagingLimit { get; set; }

        [DataMember]
        public int PagingOffset { get; set; }
    }
}
