/*
 * Request contract pairing a list of log ids with one Read flag, which arrives as false when not
 * sent.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Log
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class MarkLogAsReadParam
    {
        [DataMember]
        public List<int> LogIds { get; set; }

        [DataMember]
        public bool Read { get; set; }
    }
}
