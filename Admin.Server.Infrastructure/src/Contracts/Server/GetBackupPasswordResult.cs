/*
 * Returns a backup password to the caller as a plain string in the message body.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Server
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class GetBackupPasswordResult
    {
        [DataMember]
        public string Password { get; set; }
    }
}
