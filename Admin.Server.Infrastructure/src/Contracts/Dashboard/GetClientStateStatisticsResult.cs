using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Dashboard
{
    /// <summary>
    /// The get client state statistics result.
    /// </summary>
    [DataContract(Namespace = "http://contracts.example/mms")]
    public sealed class GetClientStateStatisticsResult
    {
        /// <summary>
        /// Gets or sets the Offline.
        /// </summary>
        [DataMember]
        public int Offline { get; set; }
        /// <summary>
        /// Gets or sets the Online.
        /// </summary>
        [DataMember]
        public int Online { get; set; }
        /// <summary>
        /// Gets or sets the SyncProblems.
        /// </summary>
        [DataMember]
        public int SyncProblems { get; set; }
        /// <summary>
        /// Gets or sets the NotAuthorized.
        /// </summary>
        [DataMember]
        public int NotAuthorized { get; set; }
    }
}
