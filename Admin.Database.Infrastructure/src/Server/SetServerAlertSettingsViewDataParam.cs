/*
 * Bundles server names, mail groups and mail server settings with a flag requesting a test alert,
 * as one request object.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server
{
    [DataContract]
    public class SetServerAlertSettingsViewDataParam
    {
        [DataMember]
        public List<string> ServerNames { get; set; }

        [DataMember]
        public bool PerformTestAlert { get; set; }

        [DataMember]
        public List<MailGroupItem> MailGroupItems { get; set; }

        [DataMember]
        public MailServerSettingsItem MailServerSettings { get; set; }
    }
}
