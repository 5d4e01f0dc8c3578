/*
 * Request data for adding entries to an anti-spam black or white list. ListType selects the
 * Exchange spam filter list the entries go to, and NameParam names the target.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report
{
    [DataContract]
    public class AddToAntiSpamBlackWhitelistParam
    {
        [DataMember]
        public NameParam NameParam { get; set; }

        [DataMember]
        public List<string> ListEntries { get; set; }

        [DataMember]
        public Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabExchangespamfilterlist.ListType ListType { get; set; }
    }
}
