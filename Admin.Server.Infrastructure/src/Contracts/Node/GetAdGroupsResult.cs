/*
 * Returns Active Directory groups with an integer state and, when known, the time of the last
 * sync.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node
{
    /// <summary>
    /// Contract for active directory groups result
    /// </summary>
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class GetAdGroupsResult
    {
        /// <summary>
        /// Plain int state; this contract gives its values no names.
        /// </summary>
        [DataMember]
        public int AdState { get; set; }

        [DataMember]
        public List<AdGroupItem> AdGroupItems { get; set; }

        /// <summary>
        /// Nullable, so a result that has never been synced can report null instead of a fixed
        /// date.
        /// </summary>
        [DataMember]
        public DateTime? LastSyncTimestamp { get; set; }
    }
}
