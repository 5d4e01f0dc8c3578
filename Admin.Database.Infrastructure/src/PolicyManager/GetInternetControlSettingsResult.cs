using Dalnolio.AntiVirus.Business.Admin.Database.PolicyManager.Infrastructure;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.PolicyManager
{
    /// <summary>
    /// Internet control settings for the selected clients. Every limit has its own flag, so the
    /// weekly, monthly and each daily limit can conflict on its own. For example, a selection may
    /// agree on MaxMonday and still differ on MaxFriday.
    /// </summary>
    [DataContract]
    public class GetInternetControlSettingsResult
    {
        [DataMember]
        public List<DiffNetgroupItem> ConflictingClients { get; set; }

        [DataMember]
        public bool SettingsApplied { get; set; }

        [DataMember]
        public InternetControlSettings Settings { get; set; }

        // When several Clients are multi-selected, this is set to true if the selected Clients have different values for the State.
        [DataMember]
        public bool StateConflict { get; set; }

        // When several Clients are multi-selected, this is set to true if the selected Clients have different values for the ActivateUsingTime.
        [DataMember]
        public bool ActivateUsingTimeConflict { get; set; }

        // When several Clients are multi-selected, this is set to true if the selected Clients have different values for the MaxWeek.
        [DataMember]
        public bool MaxWeekConflict { get; set; }

        // When several Clients are multi-selected, this is set to true if the selected Clients have different values for the MaxMonth.
        [DataMember]
        public bool MaxMonthConflict { get; set; }

        // When several Clients are multi-selected, this is set to true if the selected Clients have different values for the MaxMonday.
        [DataMember]
        public bool MaxMondayConflict { get; set; }

        // When several Clients are multi-selected, this is set to true if the selected Clients have different values for the MaxTuesday.
        [DataMember]
        public bool MaxTuesdayConflict { get; set; }

        // When several Clients are multi-selected, this is set to true if the selected Clients have different values for the MaxWednesday.
        [DataMember]
        public bool MaxWednesdayConflict { get; set; }

        // When several Clients are multi-selected, this is set to true if the selected Clients have different values for the MaxThursday.
        [DataMember]
        public bool MaxThursdayConflict { get; set; }

        // When several Clients are multi-selected, this is set to true if the selected Clients have different values for the MaxFriday.
        [DataMember]
        public bool MaxFridayConflict { get; set; }

        // When several Clients are multi-selected, this is set to true if the selected Clients have different values for the MaxSaturday.
        [DataMember]
        public bool MaxSaturdayConflict { get; set; }

        // When several Clients are multi-selected, this is set to true if the selected Clients have different values for the MaxSunday.
        [DataMember]
        public bool MaxSundayConflict { get; set; }
    }
}
