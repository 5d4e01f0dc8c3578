/*
 * Carries nine boolean flags named after Exchange scan and update settings, serialized as a data
 * contract with no logic of its own. Each flag is a plain bool, so a member missing from the
 * incoming data reads as false.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Exchange
{
    [DataContract]
    public class ExchangeConflictSettings
    {
        [DataMember]
        public bool AutoUpdateSigsConflict { get; set; }

        [DataMember]
        public bool AutoUpdateProgramDataConflict { get; set; }

        [DataMember]
        public bool EnableOnAccessScanConflict { get; set; }

        [DataMember]
        public bool UseEnginesConflict { get; set; }

        [DataMember]
        public bool ActionOnVirusConflict { get; set; }

        [DataMember]
        public bool FileTypeConflict { get; set; }

        [DataMember]
        public bool UseHeuristicConflict { get; set; }

        [DataMember]
        public bool ScanArchivesConflict { get; set; }

        [DataMember]
        public bool ProxySettingsConflict { get; set; }
    }
}
