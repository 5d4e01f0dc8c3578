/*
 * Holds the update settings for signature files: a schedule, the last return state and times, two
 * engine-version lists, a version string and a peer-to-peer flag. It supplies defaults, a deep
 * copy, value equality with a matching hash, and a Convert in each direction with the update
 * contract's SignatureUpdateSettings.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Update;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ServerSettings
{
    [DataContract]
    public class SignatureFilesUpdateSettingsItem
    {
        [DataMember]
        [CompareProperties]
        public ScheduleItem Schedule { get; set; }

        [DataMember, IgnoreDataMember]
        public int? ReturnStateMms { get; set; }

        [DataMember, IgnoreDataMember]
        public DateTime? TimeReturnMms { get; set; }

        [DataMember]
        public DateTime? TimeUpdateSuccessfullyMms { get; set; }

        [DataMember]
        public List<string> EnginesA { get; set; }

        [DataMember]
        public List<string> EnginesB { get; set; }

        [DataMember]
        public string SysSecVersion { get; set; }

        [DataMember]
        public bool? P2PUpdate { get; set; }

        /// <summary>
        /// ReturnStateMms starts at -99, both times are null, both engine lists start empty instead
        /// of null, SysSecVersion is an empty string, and P2PUpdate is true.
        /// </summary>
        public static SignatureFilesUpdateSettingsItem GetDefaults()
        {
            return new SignatureFilesUpdateSettingsItem
            {
                Schedule = ScheduleItem.GetDefaults(),
                ReturnStateMms = -99,
                TimeReturnMms = (DateTime?)null,
                TimeUpdateSuccessfullyMms = (DateTime?)null,
                EnginesA = new List<string>(),
                EnginesB = new List<string>(),
                SysSecVersion = string.Empty,
                P2PUpdate = true
            };
        }

        /// <summary>
        /// Schedule must be non-null, because its DeepClone is called without a null check. Each
        /// engine list is copied into a new list, and a null list stays null.
        /// </summary>
        public SignatureFilesUpdateSettingsItem DeepClone()
        {
            return new SignatureFilesUpdateSettingsItem
            {
                Schedule = this.Schedule.DeepClone(),
                ReturnStateMms = this.ReturnStateMms,
                TimeReturnMms = this.TimeReturnMms,
                TimeUpdateSuccessfullyMms = this.TimeUpdateSuccessfullyMms,
                EnginesA = this.EnginesA != null ? new List<string>(this.EnginesA) : null,
                EnginesB = this.EnginesB != null ? new List<string>(this.EnginesB) : null,
                SysSecVersion = this.SysSecVersion,
                P2PUpdate = this.P2PUpdate
            };
        }

        /// <summary>
        /// Items of another type, or null, never match. The engine lists are compared with the
        /// UnorderedSequenceEqual helper, string.Equals compares SysSecVersion ordinally and allows
        /// nulls, and the nullable values match when both are null.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is SignatureFilesUpdateSettingsItem other))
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
                   TimeUpdateSuccessfullyMms == other.TimeUpdateSuccessfullyMms &&
                   EnginesA.UnorderedSequenceEqual(other.EnginesA) &&
                   EnginesB.UnorderedSequenceEqual(other.EnginesB) &&
                   string.Equals(SysSecVersion, other.SysSecVersion) &&
                   P2PUpdate == other.P2PUpdate;
        }

        /// <summary>
        /// The hash uses the same eight values that Equals compares, so two items that compare
        /// equal get the same inputs.
        /// </summary>
        public override int GetHashCode()
        {
            return this.CalcHash(ReturnStateMms, TimeReturnMms, TimeUpdateSuccessfullyMms, EnginesA, EnginesB,
                SysSecVersion, P2PUpdate, Schedule);
        }

        /// <summary>
        /// A null Schedule becomes a null contract schedule because of the null-conditional call.
        /// SysSecVersion has no counterpart here and is not carried over.
        /// </summary>
        public SignatureUpdateSettings Convert()
        {
            return new SignatureUpdateSettings
            {
                Schedule = this.Schedule?.Convert(),
                TimeReturnMms = this.TimeReturnMms,
                ReturnStateMms = this.ReturnStateMms,
                EnginesA = this.EnginesA,
                EnginesB = this.EnginesB,
                P2PUpdate = this.P2PUpdate,
                TimeUpdateSuccessfullyMms = this.TimeUpdateSuccessfullyMms
            };
        }

        /// <summary>
        /// value must be non-null. SysSecVersion is not set and stays null, unlike in GetDefaults,
        /// where it starts as an empty string.
        /// </summary>
        public static SignatureFilesUpdateSettingsItem Convert(SignatureUpdateSettings value)
        {
            return new SignatureFilesUpdateSettingsItem()
            {
                Schedule = ScheduleItem.Convert(value.Schedule),
                TimeReturnMms = value.TimeReturnMms,
                ReturnStateMms = value.ReturnStateMms,
                TimeUpdateSuccessfullyMms = value.TimeUpdateSuccessfullyMms,
                EnginesA = value.EnginesA,
                EnginesB = value.EnginesB,
                P2PUpdate = value.P2PUpdate
            };
        }
    }
}
