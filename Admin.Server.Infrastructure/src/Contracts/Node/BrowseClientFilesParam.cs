/*
 * Request contract to list entries under Path on the named machine, with an integer Type code;
 * members serialize as MachineName, Path, Type.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node
{
    [DataContract(Namespace = "http://contracts.example/mms")]
    public sealed class BrowseClientFilesParam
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

        [DataMember()]
        public int Type
        {
            get;
            set;
        }
    }
}
