/*
 * Serializable request that identifies one report definition by IDParam, together with a language
 * string.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class GetReportDefinitionParam
    {
        [DataMember]
        public string Language { get; set; }

        [DataMember]
        public IDParam ID { get; set; }
    }
}
