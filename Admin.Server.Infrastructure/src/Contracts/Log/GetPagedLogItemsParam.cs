/*
 * Request contract filtering log items by optional From and To times, a hide-read flag and
 * netgroup ids; nothing here checks that From comes before To.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Log
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class GetPagedLogItemsParam
    {
        [DataMember]
        public DateTime? From { get; set; }

        [DataMember]
        public bool HideRead { get; set; }

        [DataMember]
        public List<int> NetgroupIds { get; set; }

        [DataMember]
        public DateTime? To { get; set; }
    }
}
