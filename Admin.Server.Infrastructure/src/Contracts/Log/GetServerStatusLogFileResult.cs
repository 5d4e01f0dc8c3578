/*
 * Response contract whose single member, Logfile, is carried as one string, which serializes as
 * nil when null.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Log
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class GetServerStatusLogFileResult
    {
        [DataMember]
        public string Logfile { get; set; }
    }
}
