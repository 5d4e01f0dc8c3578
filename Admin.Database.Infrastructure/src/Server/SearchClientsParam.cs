/*
 * Carries the inputs for a client search on a named server: an IP range as start and end strings,
 * a timeout in milliseconds, and whether to keep only reachable clients.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server
{
    [DataContract]
    public class SearchClientsParam
    {
        [DataMember]
        public string ServerName { get; set; }

        [DataMember]
        public string EndIP { get; set; }

        [DataMember]
        public string StartIP { get; set; }

        [DataMember]
        public int TimeoutMS { get; set; }

        [DataMember]
        public bool ShowOnlyReachable { get; set; }
    }
}
