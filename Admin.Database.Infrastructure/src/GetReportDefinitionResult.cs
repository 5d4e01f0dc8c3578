/*
 * Serializable result holding a report definition with its schedule and additional recipients. It
 * also lists the languages and mail groups available and which mail groups the definition uses.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class GetReportDefinitionResult
    {
        [DataMember]
        public ReportDefinition ReportDefinition { get; set; }

        [DataMember]
        public List<MailGroupItem> AvailableMailGroups { get; set; }

        /// <summary>
        /// Mail groups in use are given only by integer ID, which matches MailGroupItem.ID in
        /// AvailableMailGroups.
        /// </summary>
        [DataMember]
        public List<int> UsedMailGroups { get; set; }

        [DataMember]
        public string AdditionalRecipients { get; set; }

        [DataMember]
        public ReportScheduleItem Schedule { get; set; }

        [DataMember]
        public List<LanguageCode> AvailableLanguages { get; set; }
    }
}
