using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Exchange
{
    /// <summary>
    /// The exchange conflict settings.
    /// </summary>
    [DataContract(Namespace = "http://contracts.example/mms")]
    public class ExchangeConflictSettings
    {
        /// <summary>
        /// Gets or sets the AutoUpdateSigsConflict.
        /// </summary>
        [DataMember]
        public bool AutoUpdateSigsConflict { get; set; }
        /// <summary>
        /// Gets or sets the AutoUpdateProgramDataConflict.
        /// </summary>
        [DataMember]
        public bool AutoUpdateProgramDataConflict { get; set; }
        /// <summary>
        /// Gets or sets the EnableOnAccessScanConflict.
        /// </summary>
        [DataMember]
        public bool EnableOnAccessScanConflict { get; set; }
        /// <summary>
        /// Gets or sets the UseEnginesConflict.
        /// </summary>
        [DataMember]
        public bool UseEnginesConflict { get; set; }
        /// <summary>
        /// Gets or sets the ActionOnVirusConflict.
        /// </summary>
        [DataMember]
        public bool ActionOnVirusConflict { get; set; }
        /// <summary>
        /// Gets or sets the FileTypeConflict.
        /// </summary>
        [DataMember]
        public bool FileTypeConflict { get; set; }
        /// <summary>
        /// Gets or sets the UseHeuristicConflict.
        /// </summary>
        [DataMember]
        public bool UseHeuristicConflict { get; set; }
        /// <summary>
        /// Gets or sets the ScanArchivesConflict.
        /// </summary>
        [DataMember]
        public bool ScanArchivesConflict { get; set; }
        /// <summary>
        /// Gets or sets the ProxySettingsConflict.
        /// </summary>
        [DataMember]
        public bool ProxySettingsConflict { get; set; }
    }
}
