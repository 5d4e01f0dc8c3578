/*
 * Data contract holding the server name and server domain id that a request for Ad groups is sent
 * with.
 */
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public sealed class GetAdGroupsParam
    {
        [DataMember]
        public string Server { get; set; }

        [DataMember] 
        public int ServerDomainId { get; set; }
    }
}
