/*
 * Uninstalls clients for the listed netgroups, with a flag for deleting backup archives and a user
 * name.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node
{
    /// <summary>
    /// Contract for uninstall clients service parameters
    /// </summary>
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public class UninstallClientsParam
    {
        /// <summary>
        /// Explicit Order values 1 to 3 fix the element order. The serializer writes members
        /// without an Order value before ordered ones, so a new member added here without Order
        /// would be written first.
        /// </summary>
        [DataMember(Order = 1)]
        public bool DeleteBackupArchives { get; set; }
        [DataMember(Order = 2)]
        public List<int> NetgroupIds { get; set; }
        [DataMember(Order = 3)]
        public string UserName { get; set; }
    }
}
