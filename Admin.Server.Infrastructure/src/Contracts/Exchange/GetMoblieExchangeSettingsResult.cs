using System;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Exchange
{
    /// <summary>
    /// The get moblie exchange settings result.
    /// </summary>
    [DataContract(Namespace = "http://contracts.example/mms")]
    public sealed class GetMoblieExchangeSettingsResult
    {
        /// <summary>
        /// Gets or sets the EnableProActiveScan.
        /// </summary>
        [DataMember]
        public bool EnableProActiveScan { get; set; }
        /// <summary>
        /// Gets or sets the Engine1Date.
        /// </summary>
        [DataMember]
        public DateTime? Engine1Date { get; set; }
        /// <summary>
        /// Gets or sets the Engine1Status.
        /// </summary>
        [DataMember]
        public int? Engine1Status { get; set; }
        /// <summary>
        /// Gets or sets the Engine2Date.
        /// </summary>
        [DataMember]
        public DateTime? Engine2Date { get; set; }
        /// <summary>
        /// Gets or sets the Engine2Status.
        /// </summary>
        [DataMember]
        public int? Engine2Status { get; set; }
        /// <summary>
        /// Gets or sets the EngineA.
        /// </summary>
        [DataMember]
        public string EngineA { get; set; }
        /// <summary>
        /// Gets or sets the EngineB.
        /// </summary>
        [DataMember]
        public string EngineB { get; set; }
        /// <summary>
        /// Gets or sets the LastAccess.
        /// </summary>
        [DataMember]
        public DateTime? LastAccess { get; set; }
        /// <summary>
        /// Gets or sets the MachineName.
        /// </summary>
        [DataMember]
        public string MachineName { get; set; }
        /// <summary>
        /// Gets or sets the NetgroupId.
        /// </summary>
        [DataMember]
        public int NetgroupId { get; set; }
        /// <summary>
        /// Gets or sets the ProgramVersion.
        /// </summary>
        [DataMember]
        public string ProgramVersion { get; set; }
        /// <summary>
        /// Gets or sets the SigsUpToDate.
        /// </summary>
        [DataMember]
        public DateTime? SigsUpToDate { get; set; }
    }
}
