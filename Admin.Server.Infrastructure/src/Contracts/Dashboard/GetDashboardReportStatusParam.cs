using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Dashboard
{
    /// <summary>
    /// The get dashboard report status param.
    /// </summary>
    [DataContract(Namespace = "http://contracts.example/mms")]
    public sealed class GetDashboardReportStatusParam
    {
        /// <summary>
        /// Gets or sets the From.
        /// </summary>
        [DataMember]
        public DateTime? From { get; set; }
        /// <summary>
        /// Gets or sets the NetgroupIds.
        /// </summary>
        [DataMember]
        public List<int> NetgroupIds { get; set; }
        /// <summary>
        /// Gets or sets the To.
        /// </summary>
        [DataMember]
        public DateTime? To { get; set; }
    }
}
