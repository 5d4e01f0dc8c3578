/*
 * Serializable result that bundles the mail groups and languages available when a new report
 * definition is being set up.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class GetNewReportDefinitionDataResult
    {
        [DataMember]
        public List<MailGroupItem> MailGroupItems { get; set; }

        [DataMember]
        public List<LanguageCode> AvailableLanguages { get; set; }
    }
}
