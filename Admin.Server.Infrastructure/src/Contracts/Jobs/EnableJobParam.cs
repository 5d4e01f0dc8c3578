/*
 * Request naming one job by Id, with Enable true to switch it on and false to switch it off.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Jobs
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class EnableJobParam
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public bool Enable { get; set; }
    }
}
