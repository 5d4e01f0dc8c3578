/*
 * Maps one client, by machine name and netgroup id, to the name of its assigned server, as plain
 * strings and an int.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node
{
    /// <summary>
    /// Contract for client server mapping
    /// </summary>
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class ClientServerMapping
    {
        [DataMember]
        public string MachineName { get; set; }
        [DataMember]
        public string AssignedServer { get; set; }
        [DataMember]
        public int NetgroupId { get; set; }
    }
}
