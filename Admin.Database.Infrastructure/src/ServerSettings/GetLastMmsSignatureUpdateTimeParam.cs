/*
 * Request parameters that name a server and say whether it is a secondary one.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ServerSettings
{
    [DataContract]
    public class GetLastMmsSignatureUpdateTimeParam
    {
        [DataMember]
        public string ServerName { get; set; }

        [DataMember]
        public bool IsSecondary { get; set; }
    }
}
