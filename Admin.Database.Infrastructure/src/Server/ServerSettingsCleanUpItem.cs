/*
 * Holds a server's cleanup settings as a data contract. For each kind of stored data (logs, scan
 * logs, protocols, patch files, report history, clients, quarantine files) there is a nullable
 * on/off flag and a nullable interval. Data enters from the database contract CleanUpSettings
 * through the static Convert and goes back through the instance Convert. Both copy the fourteen
 * values under the same names without defaults or checks, so null passes through unchanged. The
 * copy constructor duplicates an item. This class does not override Equals, so two items compare
 * by reference.
 */
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Server;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server
{
    [DataContract]
    public class ServerSettingsCleanUpItem
    {
        /// <summary>
        /// All fourteen values start as null.
        /// </summary>
        public ServerSettingsCleanUpItem()
        {
        }

        /// <summary>
        /// Copies each of the fourteen values; a null source leaves all of them null.
        /// </summary>
        public ServerSettingsCleanUpItem(ServerSettingsCleanUpItem other)
        {
            if (other != null)
            {
                DelLogEnabled = other.DelLogEnabled;
                DelLogInterval = other.DelLogInterval;
                DelProtocolEnabled = other.DelProtocolEnabled;
                DelProtocolInterval = other.DelProtocolInterval;
                DelScanLogEnabled = other.DelScanLogEnabled;
                DelScanLogInterval = other.DelScanLogInterval;
                DelPatchFilesEnabled = other.DelPatchFilesEnabled;
                DelPatchFilesInterval = other.DelPatchFilesInterval;
                DelReportHistoryEnabled = other.DelReportHistoryEnabled;
                DelReportHistoryInterval = other.DelReportHistoryInterval;
                DelClientsEnabled = other.DelClientsEnabled;
                DelClientsInterval = other.DelClientsInterval;
                DelQuarantineFilesEnabled = other.DelQuarantineFilesEnabled;
                DelQuarantineFilesInterval = other.DelQuarantineFilesInterval;
            }
        }

        #region Properties

        /// <summary>
        /// Flags and intervals are nullable, and null is kept as its own state through copying and
        /// conversion rather than being read as false or 0.
        /// </summary>
        [DataMember]
        public bool? DelLogEnabled { get; set; }

        [DataMember]
        public int? DelLogInterval { get; set; }

        [DataMember]
        public bool? DelScanLogEnabled { get; set; }

        [DataMember]
        public int? DelScanLogInterval { get; set; }

        [DataMember]
        public bool? DelProtocolEnabled { get; set; }

        [DataMember]
        public int? DelProtocolInterval { get; set; }

        [DataMember]
        public bool? DelPatchFilesEnabled { get; set; }
        [DataMember]
        public bool? DelQuarantineFilesEnabled { get; set; }

        [DataMember]
        public int? DelPatchFilesInterval { get; set; }

        [DataMember]
        public bool? DelReportHistoryEnabled { get; set; }

        [DataMember]
        public int? DelReportHistoryInterval { get; set; }

        [DataMember]
        public bool? DelClientsEnabled { get; set; }

        [DataMember]
        public int? DelClientsInterval { get; set; }

        [DataMember]
        public int? DelQuarantineFilesInterval { get; set; }

        #endregion

        #region Convert

        /// <summary>
        /// value must not be null, because its members are read directly.
        /// </summary>
        public static ServerSettingsCleanUpItem Convert(CleanUpSettings value) => new ServerSettingsCleanUpItem
        {
            DelClientsEnabled = value.DelClientsEnabled,
            DelClientsInterval = value.DelClientsInterval,
            DelLogEnabled = value.DelLogEnabled,
            DelLogInterval = value.DelLogInterval,
            DelPatchFilesEnabled = value.DelPatchFilesEnabled,
            DelPatchFilesInterval = value.DelPatchFilesInterval,
            DelProtocolEnabled = value.DelProtocolEnabled,
            DelProtocolInterval = value.DelProtocolInterval,
            DelReportHistoryEnabled = value.DelReportHistoryEnabled,
            DelReportHistoryInterval = value.DelReportHistoryInterval,
            DelScanLogEnabled = value.DelScanLogEnabled,
            DelScanLogInterval = value.DelScanLogInterval,
            DelQuarantineFilesEnabled = value.DelQuarantineFilesEnabled,
            DelQuarantineFilesInterval = value.DelQuarantineFilesInterval
        };

        /// <summary>
        /// Mirror of the static Convert. A new property has to be added to both methods and to the
        /// copy constructor to survive a round trip.
        /// </summary>
        public CleanUpSettings Convert() => new CleanUpSettings
        {
            DelClientsInterval = DelClientsInterval,
            DelPatchFilesEnabled = DelPatchFilesEnabled,
            DelLogInterval = DelLogInterval,
            DelClientsEnabled = DelClientsEnabled,
            DelScanLogEnabled = DelScanLogEnabled,
            DelReportHistoryEnabled = DelReportHistoryEnabled,
            DelLogEnabled = DelLogEnabled,
            DelPatchFilesInterval = DelPatchFilesInterval,
            DelProtocolInterval = DelProtocolInterval,
            DelProtocolEnabled = DelProtocolEnabled,
            DelScanLogInterval = DelScanLogInterval,
            DelReportHistoryInterval = DelReportHistoryInterval,
            DelQuarantineFilesEnabled = DelQuarantineFilesEnabled,
            DelQuarantineFilesInterval = DelQuarantineFilesInterval
        };

        #endregion
    }
}
