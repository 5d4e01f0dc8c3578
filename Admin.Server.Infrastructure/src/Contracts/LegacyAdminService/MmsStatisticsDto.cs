/*
 * Client counts nested inside GetMmsInfoResult, serialized as MmsStatisticsDtoContract with
 * ActiveClients before ActiveMobileClients. Both are plain ints that read 0 when absent.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.LegacyAdminService
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms", Name = "MmsStatisticsDtoContract")]
    public sealed class MmsStatisticsDto : IExtensibleDataObject
    {
        [Browsable(false)]
        public ExtensionDataObject ExtensionData { get; set; }

        [DataMember(Order = 1, Name = "ActiveClients")]
        public int ActiveClients { get; set; }

        [DataMember(Order = 2, Name = "ActiveMobileClients")]
        public int ActiveMobileClients { get; set; }
    }
}
