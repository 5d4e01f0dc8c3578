/*
 * Bundles the application control switches with the rule list; the nullable members let a message
 * leave a setting unset instead of forcing a value.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Policy
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class AppCtrlSettings
    {
        [DataMember]
        public bool? AskNotify { get; set; }
        [DataMember]
        public int? Mode { get; set; }
        [DataMember]
        public List<AppCtrlRule> Rules { get; set; }
        [DataMember]
        public int? State { get; set; }
    }
}
