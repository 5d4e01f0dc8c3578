/*
 * Data contract with two independent bool outcomes, one for the invalidate-new options and one for
 * the invalidation update.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Update
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class UpdateReleasedUpdatesResult
    {
        [DataMember]
        public bool InvalidateNewOptionsResult { get; set; }

        [DataMember]
        public bool UpdateInvalidateResult { get; set; }
    }
}
