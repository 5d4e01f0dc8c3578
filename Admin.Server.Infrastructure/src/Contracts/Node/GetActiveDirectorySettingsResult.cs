/*
 * Returns Active Directory settings in one data contract: domain, server, assignment root group
 * name, a flag for automatic client setup, an identifier, the install language code and remote
 * credentials.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node
{
    /// <summary>
    /// Contract for get active directory settings service
    /// </summary>
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class GetActiveDirectorySettingsResult
    {
        [DataMember]
        public string AdDomain { get; set; }
        [DataMember]
        public string AdAssignmentRootGroupName { get; set; }
        [DataMember]
        public string AdServer { get; set; }
        [DataMember]
        public bool AutoClientSetup { get; set; }
        /// <summary>
        /// Typed as string, not System.Guid, so the serializer does not check its format and any
        /// text gets through.
        /// </summary>
        [DataMember]
        public string Guid { get; set; }
        [DataMember]
        public string InstallLanguageCode { get; set; }
        /// <summary>
        /// The remote password is a plain string data member and is serialized like any other field
        /// of this contract.
        /// </summary>
        [DataMember]
        public string RemotePassword { get; set; }
        [DataMember]
        public string RemoteUsername { get; set; }
    }
}
