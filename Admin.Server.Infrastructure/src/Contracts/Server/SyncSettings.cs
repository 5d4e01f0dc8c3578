/*
 * Synchronization options for a server: the AD sync schedule (last sync, enabled, interval with
 * unit, time of day), client update checks, load limitation, notifications, the main server sync
 * interval, a cron-format schedule string and MaxQFileUploadSizeMB.
 */
using System;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Server
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class SyncSettings
    {
        /// <summary>
        /// Every member is nullable, so any value can be absent from a message.
        /// </summary>
        [DataMember]
        public DateTime? ADLastSync { get; set; }
        [DataMember]
        public bool? ADSyncEnabled { get; set; }
        [DataMember]
        public int? ADSyncInterval { get; set; }
        /// <summary>
        /// The unit is an int whose codes are not defined here, and ADSyncInterval only has meaning
        /// together with it.
        /// </summary>
        [DataMember]
        public int? ADSyncIntervalUnit { get; set; }
        [DataMember]
        public DateTime? ADSyncTimeOfDay { get; set; }
        [DataMember]
        public int? CheckClientUpdateInterval { get; set; }
        [DataMember]
        public bool? IsLoadLimitationActive { get; set; }
        [DataMember]
        public int? LimitReadonly { get; set; }
        [DataMember]
        public bool? NotifyNewLogsToMainServer { get; set; }
        [DataMember]
        public bool? NotifySeverOptionToClient { get; set; }
        [DataMember]
        public int? SyncAllDataMainServerInterval { get; set; }
        [DataMember]
        public bool? UseTimePeriod { get; set; }
        [DataMember]
        public string SyncTimesCronFormat { get; set; }
        [DataMember]
        public int? MaxQFileUploadSizeMB { get; set; }
    }
}
