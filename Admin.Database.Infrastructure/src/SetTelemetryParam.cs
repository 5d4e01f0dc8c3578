/*
 * Data contract naming a server and a GUID for the telemetry setting.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class SetTelemetryParam
    {
        [DataMember]
        public string ServerName { get; set; }

        [DataMember]
        public Guid Guid { get; set; }
    }
}
