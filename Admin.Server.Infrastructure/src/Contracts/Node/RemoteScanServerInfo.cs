/*
 * Contract giving the address and optional port of a remote scan server; a null Port differs from
 * an explicit 0, and uint rules out negative values.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node
{
    [DataContract(Namespace = "http://contracts.example/mms")]
    public sealed class RemoteScanServerInfo
    {
        [DataMember()]
        public string Address
        {
            get;
            set;
        }

        [DataMember()]
        public uint? Port
        {
            get;
            set;
        }
    }
}
