/*
 * Request contract with the same items and invalidation settings as GetReleasedUpdatesResult plus
 * an int Type; UpdateReleasedUpdatesResult answers with two separate bools.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Update
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class UpdateReleasedUpdatesParam
    {
        [DataMember]
        public bool? InvalidateNew { get; set; }
        [DataMember]
        public DateTime? InvalidateUntil { get; set; }
        [DataMember]
        public List<ReleasedUpdateItem> Items { get; set; }
        [DataMember]
        public int Type { get; set; }
    }
}
