/*
 * A serializable map from a server key to a bool status flag.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ServerSettings
{
    [DataContract]
    public sealed class ServerAvailabilityStatus
    {
        /// <summary>
        /// The initializer gives every new instance an empty dictionary, so callers can add entries
        /// without creating one first.
        /// </summary>
        [DataMember]
        public Dictionary<string, bool> Servers { get; set; } = new Dictionary<string, bool>();
    }
}
