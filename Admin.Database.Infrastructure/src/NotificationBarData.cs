/*
 * Counts and status flags for the notification bar, returned as a data contract. The Postfix,
 * Squid and Exchange counts are nullable, unlike the other counts, so they can be left unset
 * instead of holding zero. The available and current MMS versions are kept side by side as plain
 * strings.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    using System.Runtime.Serialization;

    [DataContract]
    public class NotificationBarData
    {
        [DataMember]
        public int InfoErrorCount { get; set; }

        [DataMember]
        public int? PostfixCount { get; set; }

        [DataMember]
        public int? SquidCount { get; set; }

        [DataMember]
        public int InfectionCount { get; set; }

        [DataMember]
        public int RequestCount { get; set; }

        [DataMember]
        public int PendingPatchesCount { get; set; }

        [DataMember]
        public int ServerLogCount { get; set; }

        [DataMember]
        public int ClientLogCount { get; set; }

        [DataMember]
        public int? ExchangeCount { get; set; }

        [DataMember]
        public bool ProgramFilesUpToDate { get; set; }

        [DataMember]
        public bool SignaturesUpToDate { get; set; }

        [DataMember]
        public string AvailableMmsVersion { get; set; }

        [DataMember]
        public string CurrentMmsVersion { get; set; }

        [DataMember]
        public int UnAuthClientsCount { get; set; }

        [DataMember]
        public int UnAuthServersCount { get; set; }

        [DataMember]
        public int UnAuthExchangeCount { get; set; }
    }
}
