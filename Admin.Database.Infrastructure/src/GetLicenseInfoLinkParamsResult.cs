/*
 * Serializable result that carries a single license count as a plain integer.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class GetLicenseInfoLinkParamsResult
    {
        [DataMember]
        public int Licenses { get; set; }
    }
}
