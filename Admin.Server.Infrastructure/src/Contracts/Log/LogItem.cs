/*
 * Data contract for one server log entry with date, read flag, id, machine name, message and
 * tenant. The using static directive lets nested types of TabServerlog be named directly, which is
 * how LogType, Source and State can resolve here. Changing those nested types therefore changes
 * this contract's shape, and the tenant type is reached through a partly qualified
 * Contracts.Tenant name.
 */
using System;
using System.Runtime.Serialization;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabServerlog;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Log
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class LogItem
    {
        [DataMember]
        public DateTime Date { get; set; }

        [DataMember]
        public bool IsRead { get; set; }

        [DataMember]
        public int LogId { get; set; }

        [DataMember]
        public LogType LogType { get; set; }

        [DataMember]
        public string MachineName { get; set; }

        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public Source Source { get; set; }

        [DataMember]
        public State State { get; set; }

        [DataMember]
        public Contracts.Tenant.TenantContract Tenant { get; set; }
    }
}
