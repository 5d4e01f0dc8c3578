using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Exchange
{
    /// <summary>
    /// The scan param.
    /// </summary>
    [DataContract(Namespace = "http://contracts.example/mms")]
    public sealed class ScanParam
    {
        /// <summary>
        /// Gets or sets the ActionOnInfectedArchive.
        /// </summary>
        [DataMember]
        public int? ActionOnInfectedArchive { get; set; }
        /// <summary>
        /// Gets or sets the ActionOnVirus.
        /// </summary>
        [DataMember]
        public int? ActionOnVirus { get; set; }
        /// <summary>
        /// Gets or sets the ActionOnVirusRemovalFailed.
        /// </summary>
        [DataMember]
        public int? ActionOnVirusRemovalFailed { get; set; }
        /// <summary>
        /// Gets or sets the Engines.
        /// </summary>
        [DataMember]
        public int? Engines { get; set; }
        /// <summary>
        /// Gets or sets the FileType.
        /// </summary>
        [DataMember]
        public int? FileType { get; set; }
        /// <summary>
        /// Gets or sets the ScanArchives.
        /// </summary>
        [DataMember]
        public bool? ScanArchives { get; set; }
        /// <summary>
        /// Gets or sets the UseHeuristic.
        /// </summary>
        [DataMember]
        public bool? UseHeuristic { get; set; }
    }
}
