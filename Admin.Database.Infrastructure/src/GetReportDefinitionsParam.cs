/*
 * Serializable request for one page of report definitions across the named servers; PageSize is
 * nullable and can be left unset.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class GetReportDefinitionsParam
    {
        [DataMember]
        public List<string> ServerNames { get; set; }

        [DataMember]
        public int? PageSize { get; set; }

        [DataMember]
        public int PageIndex { get; set; }
    }
}
