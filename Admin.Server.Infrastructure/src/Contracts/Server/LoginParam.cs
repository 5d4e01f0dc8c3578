/*
 * Login request data in which every data member is either nullable or a reference type, so a
 * caller may send only the fields it needs.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Server
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class LoginParam : IExtensibleDataObject
    {
        [DataMember]
        public int? Access { get; set; }
        /// <summary>
        /// Filled by the serializer with incoming members this class does not declare; it is not a
        /// DataMember itself.
        /// </summary>
        [Browsable(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
        [DataMember]
        public long? Id { get; set; }
        [DataMember]
        public int? LoginType { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Password { get; set; }
    }
}
