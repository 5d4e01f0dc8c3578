/*
 * Response contract mapping machine-name strings to integers; as dictionary keys the names are
 * unique, and the serializer writes the entries as key/value pairs.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node
{
    [DataContract(Namespace = "http://contracts.example/mms")]
    public sealed class ActivateClientResult
    {
        [DataMember()]
        public Dictionary<string, int> MachineNames
        {
            get;
            set;
        }
    }
}
