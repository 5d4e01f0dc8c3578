/*
 * Request contract keyed by a Guid string that carries a schedule and a list of mail
 * configurations alongside it.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Report;


namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.ReportManager
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public class UpdateReportDefinitionByGuidParam
    {

        /// <summary>
        /// The blank line does not detach the attribute, so MailConfigInfos and Guid are both data
        /// members. Guid is a plain string with no format check here.
        /// </summary>
        [DataMember]

        public List<MailConfigInfo> MailConfigInfos { get; set; }
        [DataMember]

        public string Guid { get; set; }
   
        [DataMember]
        public ReportScheduleItem Schedule { get; set; }
    }
}
