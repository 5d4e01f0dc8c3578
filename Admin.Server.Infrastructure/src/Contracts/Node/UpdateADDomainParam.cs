/*
 * Request contract with domain, server, user name, an encoded password string and a server domain
 * id; the password is passed through as given, with no decoding in this class.
 * IExtensibleDataObject keeps data members this type does not declare in ExtensionData.
 */
using System.Runtime.Serialization;
using System.ComponentModel;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public class UpdateADDomainParam : IExtensibleDataObject
    {
        [DataMember]
        public string Domain { get; set; }

        [DataMember]
        public string EncodedPassword { get; set; }

        [Browsable(false)]
        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        [DataMember]
        public string Server { get; set; }

        [DataMember]
        public int ServerDomainId { get; set; }

        [DataMember]
        public string UserName { get; set; }
    }
}
