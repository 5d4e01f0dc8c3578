/*
 * Pairs one InetCtrlSettings object with the netgroup ids it targets; like the content control
 * request, it has no group flag.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Policy
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class ApplyInetCtrlSettingsParam
    {
        [DataMember]
        public List<int> NetgroupIds { get; set; }
        [DataMember]
        public InetCtrlSettings Settings { get; set; }
    }
}
