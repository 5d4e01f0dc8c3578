/*
 * Returns one Active Directory server and domain entry with its integer id and its user name and
 * password as strings.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node
{
    /// <summary>
    /// Contract for get ad server domain service
    /// </summary>
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class GetAdServerDomainResult
    {
        [DataMember]
        public string ADServerName { get; set; }
        [DataMember]
        public string Domain { get; set; }
        /// <summary>
        /// Non-nullable int, so a response that omits it deserializes to 0.
        /// </summary>
        [DataMember]
        public int AdServerDomainId { get; set; }
        [DataMember]
        public string Password { get; set; }
        [DataMember]
        public string UserName { get; set; }
    }
}
