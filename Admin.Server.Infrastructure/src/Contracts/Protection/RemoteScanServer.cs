/*
 * Data contract that describes one remote scan server by name, address and port, together with its
 * NetgroupId, an authorization flag and a nullable TenantId.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Protection
{
  [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
  public sealed class RemoteScanServer
  {
    [DataMember]
    public string Address { get; set; }

    [DataMember]
    public bool IsAuthorized { get; set; }

    [DataMember]
    public string Name { get; set; }

    [DataMember]
    public int NetgroupId { get; set; }

    [DataMember]
    public long? TenantId { get; set; }

    /// <summary>
    /// This is uint, so the wire cannot carry a negative port, though values above 65535 still
    /// deserialize.
    /// </summary>
    [DataMember]
    public uint Port { get; set; }
  }
}
