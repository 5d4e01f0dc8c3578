/*
 * Two data contracts pair an enable flag with the jobs it applies to: one job identified by an
 * IDParam, or several by an IDsParam.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class EnableJobParam
    {
        [DataMember]
        public bool Enable { get; set; }

        [DataMember]
        public IDParam IDParam { get; set; }
    }

    [DataContract]
    public class EnableJobsParam
    {
        [DataMember]
        public bool Enable { get; set; }

        [DataMember]
        public IDsParam IDsParam { get; set; }
    }
}
