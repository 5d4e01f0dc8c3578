/*
 * Request data that applies one comment text to the entries named by a list of identifiers.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report
{
    [DataContract]
    public class EditCommentsParam
    {
        [DataMember]
        public List<IDParam> IdParams { get; set; }

        [DataMember]
        public string Comment { get; set; }
    }
}
