/*
 * Request contract naming one machine and a path on it whose file information is wanted; both are
 * raw strings that the contract does not validate.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node
{
    [DataContract(Namespace = "http://contracts.example/mms")]
    public sealed class BrowseClientFileInfoParam
    {
        [DataMember()]
        public string MachineName
        {
            get;
            set;
        }

        [DataMember()]
        public string Path
        {
            get;
            set;
        }
    }
}
