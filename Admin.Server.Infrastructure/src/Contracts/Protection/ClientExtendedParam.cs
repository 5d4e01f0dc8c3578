/*
 * Four nullable boolean options serialized as a data contract. Null is a third state, so a caller
 * can leave any option unset.
 */
using System.Runtime.Serialization;


namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Protection
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class ClientExtendedParam
    {
        [DataMember]
        public bool? AuditHttp { get; set; }

        [DataMember]
        public bool? AVAuditSizeLimit { get; set; }

        [DataMember]
        public bool? AvoidTimeout { get; set; }

        [DataMember]
        public bool? UseAntiSpam { get; set; }
    }
}
