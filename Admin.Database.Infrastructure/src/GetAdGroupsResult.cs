/*
 * Data contract returning AD group items together with a nullable timestamp of the last sync.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public sealed class GetAdGroupsResult
    {
        [DataMember]
        public List<AdGroupItem> AdGroupItems { get; set; }

        [DataMember]
        public DateTime? LastSyncTimestamp { get; set; }
    }
}
