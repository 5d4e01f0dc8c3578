/*
 * Names one URL and the netgroup ids whose content list it is to be removed from.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Policy
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class DeleteUrlFromContentBlacklistParam
    {
        [DataMember]
        public int[] NetgroupIds { get; set; }
        [DataMember]
        public string Url { get; set; }
    }
}
