/*
 * Holds the Exchange anti-spam settings as a data contract, with an action, warning subject and
 * body text and a report flag for each spam probability level (low, medium, high), plus whitelist
 * and blacklist switches and items. The members are nullable, so an instance can leave any setting
 * without a value: GetDefault returns one with every member null, while GetDefaults fills in
 * blocking actions, empty texts and reports off. The copy constructor deep-copies the item lists.
 * Convert maps the settings onto the server's ExchangeAntiSpamSettings contract.
 * GetExchangeAntiSpamSettingsResult bundles settings with conflict flags and the clients they were
 * merged from.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabExchangefilteraction;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Exchange
{
    [DataContract]
    public class AntiSpamSettings
    {
        /// <summary>
        /// Used by the object initializers of GetDefaults and GetDefault; it sets nothing, so every
        /// member starts null.
        /// </summary>
        public AntiSpamSettings()
        {
        }

        /// <summary>
        /// Requires a non-null source whose WhitelistItems and BlacklistItems are non-null, because
        /// Select throws ArgumentNullException on a null list. Each item is copied into a new
        /// AntiSpamListItem, so the copy shares no list or item with the source.
        /// </summary>
        public AntiSpamSettings(AntiSpamSettings other)
        {
            // The nullable flags and actions are value types, so assigning copies them. The
            // strings are shared with the source, which is harmless because strings are immutable.
            Enabled = other.Enabled;

            HighProbAction = other.HighProbAction;
            LowProbAction = other.LowProbAction;
            MediumProbAction = other.MediumProbAction;

            SpamWarningBodyHigh = other.SpamWarningBodyHigh;
            SpamWarningBodyLow = other.SpamWarningBodyLow;
            SpamWarningBodyMedium = other.SpamWarningBodyMedium;
            SpamWarningSubjectHigh = other.SpamWarningSubjectHigh;
            SpamWarningSubjectLow = other.SpamWarningSubjectLow;
            SpamWarningSubjectMedium = other.SpamWarningSubjectMedium;

            HighProbCreateReports = other.HighProbCreateReports;
            LowProbCreateReports = other.LowProbCreateReports;
            MediumProbCreateReports = other.MediumProbCreateReports;

            UseWhitelist = other.UseWhitelist;
            // Fails before BlacklistItems is copied if WhitelistItems is null, so no half-copied
            // lists can remain usable.
            WhitelistItems = other.WhitelistItems.Select(item => new AntiSpamListItem(item)).ToList();

            UseBlacklist = other.UseBlacklist;
            BlacklistItems = other.BlacklistItems.Select(item => new AntiSpamListItem(item)).ToList();
        }


        [DataMember]
        public bool? Enabled { get; set; }

        /// <summary>
        /// Each level's action, subject, body and report flag are set separately, so levels can
        /// differ, e.g. block at high while only reporting at low.
        /// </summary>
        [DataMember]
        public ActionType? LowProbAction { get; set; }

        [DataMember]
        public ActionType? MediumProbAction { get; set; }

        [DataMember]
        public ActionType? HighProbAction { get; set; }

        [DataMember]
        public string SpamWarningSubjectLow { get; set; }

        [DataMember]
        public string SpamWarningSubjectMedium { get; set; }

        [DataMember]
        public string SpamWarningSubjectHigh { get; set; }

        [DataMember]
        public string SpamWarningBodyLow { get; set; }

        [DataMember]
        public string SpamWarningBodyMedium { get; set; }

        [DataMember]
        public string SpamWarningBodyHigh { get; set; }

        [DataMember]
        public bool? UseWhitelist { get; set; }

        [DataMember]
        public bool? LowProbCreateReports { get; set; }

        [DataMember]
        public bool? MediumProbCreateReports { get; set; }

        [DataMember]
        public bool? HighProbCreateReports { get; set; }

        [DataMember, CompareProperties(true, "IsUndef")]
        public List<AntiSpamListItem> WhitelistItems { get; set; }

        [DataMember]
        public bool? UseBlacklist { get; set; }

        [DataMember, CompareProperties(true, "IsUndef")]
        public List<AntiSpamListItem> BlacklistItems { get; set; }

        /// <summary>
        /// All three probability levels block, warning texts are empty and reports are off.
        /// UseWhitelist, UseBlacklist and both item lists stay null.
        /// </summary>
        public static AntiSpamSettings GetDefaults()
        {
            // The warning texts are string.Empty rather than null, so callers reading them get
            // text without a null check, unlike an instance from GetDefault.
            return new AntiSpamSettings
            {
                Enabled = true,
                HighProbAction = ActionType.agBlock,
                LowProbAction = ActionType.agBlock,
                MediumProbAction = ActionType.agBlock,
                SpamWarningBodyHigh = string.Empty,
                SpamWarningBodyLow = string.Empty,
                SpamWarningBodyMedium = string.Empty,
                SpamWarningSubjectHigh = string.Empty,
                SpamWarningSubjectLow = string.Empty,
                SpamWarningSubjectMedium = string.Empty,
                LowProbCreateReports = false,
                MediumProbCreateReports = false,
                HighProbCreateReports = false,
            };
        }

        /// <summary>
        /// Null item lists become empty lists. The actions are cast to int?, so a null action stays
        /// null and a set one passes its numeric enum value.
        /// </summary>
        public Admin.Server.Infrastructure.Contracts.Exchange.ExchangeAntiSpamSettings Convert()
        {
            // The `?? new()` fallback applies only to the item lists. With BlacklistItems null and
            // UseBlacklist null, the result has an empty BlacklistItems list while UseBlacklist
            // stays null. Each item is converted through its own Convert, so the result shares no
            // item with this instance.
            return new Admin.Server.Infrastructure.Contracts.Exchange.ExchangeAntiSpamSettings
            {
                BlacklistItems = BlacklistItems?.Select(item => item.Convert()).ToList() ?? new(),
                WhitelistItems = WhitelistItems?.Select(item => item.Convert()).ToList() ?? new(),
                Enabled = Enabled,
                HighProbAction = (int?)HighProbAction,
                HighProbCreateReports = HighProbCreateReports,
                LowProbAction = (int?)LowProbAction,
                LowProbCreateReports = LowProbCreateReports,
                MediumProbAction = (int?)MediumProbAction,
                MediumProbCreateReports = MediumProbCreateReports,
                SpamWarningBodyHigh = SpamWarningBodyHigh,
                SpamWarningBodyLow = SpamWarningBodyLow,
                SpamWarningBodyMedium = SpamWarningBodyMedium,
                SpamWarningSubjectHigh = SpamWarningSubjectHigh,
                SpamWarningSubjectLow = SpamWarningSubjectLow,
                SpamWarningSubjectMedium = SpamWarningSubjectMedium,
                UseBlacklist = UseBlacklist,
                UseWhitelist = UseWhitelist,
            };
        }

        /// <summary>
        /// Unlike GetDefaults, every member of the result is null.
        /// </summary>
        public static AntiSpamSettings GetDefault()
        {
            return new AntiSpamSettings();
        }
    }

    /// <summary>
    /// Settings together with their AntiSpamConflictSettings flags and the clients listed in
    /// ConflictingClients.
    /// </summary>
    [DataContract]
    public class GetExchangeAntiSpamSettingsResult
    {
        /// <summary>
        /// No initializer sets these members, so each stays null until the server's answer or a
        /// caller fills it in.
        /// </summary>
        [DataMember]
        public AntiSpamSettings Settings { get; set; }

        [DataMember]
        public AntiSpamConflictSettings ConflictSettings { get; set; }

        /// <summary>
        /// Each entry is a client whose settings differ from the merged Settings.
        /// </summary>
        [DataMember]
        public List<DiffNetgroupItem> ConflictingClients { get; set; }
    }

}
