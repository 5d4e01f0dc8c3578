/*
 * Serializable record of the connectivity result for one named endpoint on a given server. All
 * three properties are data members, so all three travel with the contract.
 */
using System.Runtime.Serialization;

using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabServer;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Dashboard
{
    [DataContract]
    public class ServerEndpointConnectivity
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Server { get; set; }

        [DataMember]
        public ServerEndpointConnectivityResult Result { get; set; }
    }
}
