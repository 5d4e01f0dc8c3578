/*
 * Each instance describes one report definition summary: id, title, language, optional tenant id,
 * schedule type as a raw int, and enabled, read-only and has-details flags. TenantId is nullable,
 * so a definition can come without a tenant, while the int and bool members arrive as 0 and false
 * when unset.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.ReportManager
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class GetReportDefinitionsResult
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public string Language { get; set; }

        [DataMember]
        public long? TenantId { get; set; }

        [DataMember]
        public int ScheduleType { get; set; }

        [DataMember]
        public bool IsEnabled { get; set; }

        [DataMember]
        public bool IsReadOnly { get; set; }

        [DataMember]
        public bool HasDetails { get; set; }
    }
}
