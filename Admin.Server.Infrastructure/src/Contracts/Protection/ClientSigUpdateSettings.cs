/*
 * Nullable signature-update options serialized as a data contract and nested in
 * ClientSettings.ClientSigUpdateSettings. Their conflict flags live in ClientUpdateConflicts.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Protection
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class ClientSigUpdateSettings
    {
        [DataMember]
        public bool? CheckVersion { get; set; }
        
        [DataMember]
        public string LoginPassword { get; set; }

        [DataMember]
        public string LoginUserName { get; set; }

        [DataMember]
        public string ParamUnknow { get; set; }

        /// <summary>
        /// ScheduleTime is a plain string with no format check in this type; ScheduleType and
        /// UpdateType are untyped ints.
        /// </summary>
        [DataMember]
        public string ScheduleTime { get; set; }

        [DataMember]
        public int? ScheduleType { get; set; }
        
        [DataMember]
        public int? UpdateType { get; set; }
        
        [DataMember]
        public bool? UseMmsLogin { get; set; }
    }
}
