/*
 * Request contract wrapping a GetReportItemsParam together with the netgroup ids it applies to.
 * Both are reference types, so either can arrive null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Log
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class GetPagedReportItemsParam
    {
        [DataMember]
        public List<int> NetgroupIds { get; set; }

        /// <summary>
        /// network reports parameters
        /// </summary>
        [DataMember]
        public GetReportItemsParam Param { get; set; }
    }
}
