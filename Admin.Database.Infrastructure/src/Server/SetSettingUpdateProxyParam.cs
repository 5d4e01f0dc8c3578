/*
 * Pairs one ProxySettings value with a list of server names.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server
{
    [DataContract]
    public class SetSettingUpdateProxyParam
    {
        [DataMember]
        public ProxySettings Item { get; set; }

        [DataMember]
        public List<string> ServerNames { get; set; }
    }
}
