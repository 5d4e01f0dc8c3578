/*
 * Bundles a mail server configuration and a list of mail groups, together with a list of server
 * names.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server
{
    [DataContract]
    public class SetMailOptionsParam
    {
        [DataMember]
        public MailServerSettingsItem MailServerSettings { get; set; }

        [DataMember]
        public List<MailGroupItem> MailGroups { get; set; }

        [DataMember]
        public List<string> ServerNames { get; set; }
    }
}
