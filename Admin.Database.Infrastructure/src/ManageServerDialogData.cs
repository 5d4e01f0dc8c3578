/*
 * Data for a server management dialog: server items, MMS client entries from net groups and MMS
 * items, each sent as its own list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ServerSettings;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class ManageServerDialogData
    {
        [DataMember]
        public List<ServerItem> Items { get; set; }

        [DataMember]
        public List<NetgroupMmsItem> MmsClients { get; set; }

        [DataMember]
        public List<MmsItem> MmsItems { get; set; }
    }
}
