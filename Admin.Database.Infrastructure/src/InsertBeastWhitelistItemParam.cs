/*
 * Data contract for inserting a whitelist entry: the report string, application name and report
 * id, plus the server names it is meant for.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class InsertBeastWhitelistItemParam
    {
        [DataMember]
        public string ReportString { get; set; }

        [DataMember]
        public string ApplicationName { get; set; }

        [DataMember]
        public int ReportId { get; set; }

        [DataMember]
        public List<string> ServerNames { get; set; }
    }
}
