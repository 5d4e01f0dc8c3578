/*
 * Serializable request for report module information from the named servers, in the given
 * language.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class GetReportModuleInfosParam
    {
        [DataMember]
        public string Language { get; set; }

        [DataMember]
        public List<string> ServerNames { get; set; }
    }
}
