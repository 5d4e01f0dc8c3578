/*
 * Data contract returning released update items with optional invalidation settings;
 * UpdateReleasedUpdatesParam carries the same three members and adds a Type.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Update
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class GetReleasedUpdatesResult
    {
        [DataMember]
        public bool? InvalidateNew { get; set; }

        [DataMember]
        public DateTime? InvalidateUntil { get; set; }

        [DataMember]
        public List<ReleasedUpdateItem> Items { get; set; }
    }
}
