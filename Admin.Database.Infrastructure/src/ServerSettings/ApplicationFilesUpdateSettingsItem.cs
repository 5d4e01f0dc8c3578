/*
 * Holds the update settings for application files (a schedule, the last return state and time, the
 * current version and a flag for an available server update). It supplies defaults, a deep copy,
 * and value equality with a matching hash. A static Convert builds an item from a
 * GetProgramFilesUpdateSettingsResult.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Update;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ServerSettings
{
    [DataContract]
    public class ApplicationFilesUpdateSettingsItem

    {
        [DataMember]
        [CompareProperties]
        public ScheduleItem Schedule { get; set; }

        [DataMember, IgnoreDataMember]
        public int? ReturnStateMms { get; set; }

        [DataMember, IgnoreDataMember]
        public DateTime? TimeReturnMms { get; set; }

        [DataMember]
        public string CurrentVersion { get; set; }

        [DataMember]
        public bool NewServerUpdateAvailable { get; set; }

        /// <summary>
        /// ReturnStateMms starts at -99, the return time is null, CurrentVersion is an empty string
        /// instead of null, and the schedule comes from ScheduleItem.GetDefaults.
        /// </summary>
        public static ApplicationFilesUpdateSettingsItem GetDefaults()
        {
            return new ApplicationFilesUpdateSettingsItem
            {
                ReturnStateMms = -99,
                TimeReturnMms = (DateTime?)null,
                NewServerUpdateAvailable = false,
                CurrentVersion = string.Empty,
                Schedule = ScheduleItem.GetDefaults()
            };
        }

        /// <summary>
        /// Schedule must be non-null, because DeepClone is called on it directly and a null value
        /// throws NullReferenceException. The other properties are values or strings and are
        /// assigned as they are.
        /// </summary>
        public ApplicationFilesUpdateSettingsItem DeepClone()
        {
            return new ApplicationFilesUpdateSettingsItem
            {
                Schedule = this.Schedule.DeepClone(),
                ReturnStateMms = this.ReturnStateMms,
                TimeReturnMms = this.TimeReturnMms,
                CurrentVersion = this.CurrentVersion,
                NewServerUpdateAvailable = this.NewServerUpdateAvailable
            };
        }

        /// <summary>
        /// Items of another type, or null, are never equal. object.Equals lets two null schedules
        /// count as equal, and == on the nullable values treats two nulls as equal too.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is ApplicationFilesUpdateSettingsItem other))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return object.Equals(Schedule, other.Schedule) &&
                   ReturnStateMms == other.ReturnStateMms &&
                   TimeReturnMms == other.TimeReturnMms &&
                   CurrentVersion == other.CurrentVersion &&
                   NewServerUpdateAvailable == other.NewServerUpdateAvailable;
        }

        /// <summary>
        /// The hash is built from the same five values that Equals compares, so two items that
        /// compare equal get the same inputs.
        /// </summary>
        public override int GetHashCode()
        {
            return this.CalcHash(ReturnStateMms, TimeReturnMms, CurrentVersion, NewServerUpdateAvailable, Schedule);
        }

        /// <summary>
        /// CurrentVersion is not set here and stays null, unlike in GetDefaults, where it starts as
        /// an empty string. settings must be non-null.
        /// </summary>
        public static ApplicationFilesUpdateSettingsItem Convert(GetProgramFilesUpdateSettingsResult settings)
        {
            return new ApplicationFilesUpdateSettingsItem()
            {
                Schedule = ScheduleItem.Convert(settings.Schedule),
                TimeReturnMms = settings.TimeReturnMms,
                ReturnStateMms = settings.ReturnStateMms,
                NewServerUpdateAvailable = settings.NewServerUpdateAvailable
            };
        }
    }
}
