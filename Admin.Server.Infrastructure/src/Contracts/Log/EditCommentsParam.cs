/*
 * Request contract applying one comment string to a list of integer ids; duplicates in the list
 * are not filtered here.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Log
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public class EditCommentsParam
    {
        [DataMember]
        public List<int> Ids { get; set; }

        [DataMember]
        public string Comment { get; set; }
    }
}
