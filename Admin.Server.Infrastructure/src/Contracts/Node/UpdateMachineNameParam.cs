using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node
{
    /// <summary>
    /// Contract for update machine name service parameters
    /// </summary>
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class UpdateMachineNameParam
    {
        [DataMember]
        public string MachineName { get; set; }
        /// <summary>
        /// An omitted NetgroupId deserializes as 0 without error, since IsRequired is not set.
        /// </summary>
        [DataMember]
        public int NetgroupId { get; set; }
    }
}
