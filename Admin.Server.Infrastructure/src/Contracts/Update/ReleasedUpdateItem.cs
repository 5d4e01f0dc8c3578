/*
 * Data contract for one released update: a version string, an optional date and an Invalid flag,
 * used in both released-updates result and parameter.
 */
using System;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Update
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class ReleasedUpdateItem
    {
        [DataMember]
        public DateTime? Date { get; set; }
        [DataMember]
        public bool Invalid { get; set; }
        [DataMember]
        public string Version { get; set; }
    }
}
