/*
 * Serializable address and optional port of a remote scan server, with a copy method and a
 * host:port text form.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class RemoteScanServerInfo
    {
        [DataMember]
        public string Address { get; set;  }

        [DataMember]
        public uint? Port { get; set; }

        public RemoteScanServerInfo DeepClone()
        {
            return new RemoteScanServerInfo
            {                
                Address = Address,
                Port = Port
            };
        }

        public override string ToString()
        {
            // A missing port prints as 0, so Address "scan1" with Port null gives "scan1:0".
            return string.Format("{0}:{1}",Address, Port ?? 0);
        }
    }
}
