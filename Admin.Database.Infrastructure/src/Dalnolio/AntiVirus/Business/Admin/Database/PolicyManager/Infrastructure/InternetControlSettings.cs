using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Policy;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Database.PolicyManager.Infrastructure
{
    /// <summary>
    /// Internet Control Settings
    /// </summary>
    [DataContract]
    public class InternetControlSettings
    {
        #region data members

        [DataMember]
        public bool? AuditHttp { get; set; }

        [DataMember]
        public UserType? State { get; set; }

        [DataMember]
        public bool? ActivateUsingTime { get; set; }

        /// <summary>
        /// Maximum number of minutes that a user may spend on the internet per week
        /// 0-10080
        /// </summary>
        [DataMember]
        public int? MaxWeek { get; set; }

        /// <summary>
        /// Maximum number of minutes that a user may spend on the internet per month
        /// 0-43200
        /// </summary>
        [DataMember]
        public int? MaxMonth { get; set; }

        /// <summary>
        /// Maximum number of minutes that a user may spend on the internet on Monday
        /// 0-1440
        /// </summary>
        [DataMember]
        public int? MaxMonday { get; set; }

        /// <summary>
        /// Maximum number of minutes that a user may spend on the internet on Tuesday
        /// 0-1440
        /// </summary>
        [DataMember]
        public int? MaxTuesday { get; set; }

        /// <summary>
        /// Maximum number of minutes that a user may spend on the internet on Wednesday
        /// 0-1440
        /// </summary>
        [DataMember]
        public int? MaxWednesday { get; set; }

        /// <summary>
        /// Maximum number of minutes that a user may spend on the internet on Thursday
        /// 0-1440
        /// </summary>
        [DataMember]
        public int? MaxThursday { get; set; }

        /// <summary>
        /// Maximum number of minutes that a user may spend on the internet on Friday
        /// 0-1440
        /// </summary>
        [DataMember]
        public int? MaxFriday { get; set; }

        /// <summary>
        /// Maximum number of minutes that a user may spend on the internet on Saturday
        /// 0-1440
        /// </summary>
        [DataMember]
        public int? MaxSaturday { get; set; }

        /// <summary>
        /// Maximum number of minutes that a user may spend on the internet on Sunday
        /// 0-1440
        /// </summary>
        [DataMember]
        public int? MaxSunday { get; set; }

        /// <summary>
        /// One row per hour of the day. GetDefault builds 24 rows, each marking all seven weekdays.
        /// </summary>
        [DataMember, CompareProperties]
        public List<InternetTimeItem> AccessHour { get; set; }
#pragma warning disable 1591
        /// <summary>
        /// The limits are in minutes. A day is 24 * 60 = 1440, a week is 7 * 1440 = 10080, and a
        /// month is taken as 30 * 1440 = 43200.
        /// </summary>
        public const int MaxDayMin = 1440;
        public const int MaxWeekMin = 10080;
        public const int MaxMonthMin = 43200;
        #endregion

        public InternetControlSettings() { }

        /// <summary>
        /// A null source leaves every member null. A null AccessHour becomes an empty list, and
        /// each hour row is copied through its own copy constructor.
        /// </summary>
        public InternetControlSettings(InternetControlSettings other)
        {
            if (other != null)
            {
                AccessHour = other.AccessHour == null ? new List<InternetTimeItem>() : new List<InternetTimeItem>(other.AccessHour.Select(item => new InternetTimeItem(item)));
                ActivateUsingTime = other.ActivateUsingTime;
                AuditHttp = other.AuditHttp;

                MaxFriday = other.MaxFriday;
                MaxMonday = other.MaxMonday;
                MaxMonth = other.MaxMonth;
                MaxSaturday = other.MaxSaturday;
                MaxThursday = other.MaxThursday;
                MaxTuesday = other.MaxTuesday;
                MaxWednesday = other.MaxWednesday;
                MaxWeek = other.MaxWeek;
                MaxSunday = other.MaxSunday;
                State = other.State;
            }
        }

        /// <summary>
        /// The default allows every hour on every day and sets each limit to its maximum. Time
        /// limiting is off.
        /// </summary>
        public static InternetControlSettings GetDefault()
        {
            var accessHours = new List<InternetTimeItem>();
            // i runs 0..23, so the rows start at 00:00, 01:00, ... 23:00.
            for (int i = 0; i < 24; i += 1)
            {
                accessHours.Add(
                        new InternetTimeItem()
                        {
                            TimeSpan = TimeSpan.FromHours(i),
                            Monday = RestrictedState.Allowed,
                            Tuesday = RestrictedState.Allowed,
                            Wednesday = RestrictedState.Allowed,
                            Thursday = RestrictedState.Allowed,
                            Friday = RestrictedState.Allowed,
                            Saturday = RestrictedState.Allowed,
                            Sunday = RestrictedState.Allowed,
                        });
            }

            return new InternetControlSettings()
                       {
                           AuditHttp = ClientExtendedParam.GetDefault().AuditHttp,
                           State = UserType.Default,
                           ActivateUsingTime = false,
                           MaxMonth = MaxMonthMin,
                           MaxWeek = MaxWeekMin,
                           MaxMonday = MaxDayMin,
                           MaxTuesday = MaxDayMin,
                           MaxWednesday = MaxDayMin,
                           MaxThursday = MaxDayMin,
                           MaxFriday = MaxDayMin,
                           MaxSaturday = MaxDayMin,
                           MaxSunday = MaxDayMin,
                           AccessHour = accessHours
                       };
        }

        /// <summary>
        /// A null AccessHour stays null on the contract. WebContentSettings does this differently
        /// and sends an empty list.
        /// </summary>
        public InetCtrlSettings Convert()
        {
            var value = new InetCtrlSettings { State = (int?)State, AuditHttp = AuditHttp, MaxMonday = MaxMonday, MaxTuesday = MaxTuesday, MaxWednesday = MaxWednesday, MaxThursday = MaxThursday, MaxFriday = MaxFriday, MaxSaturday = MaxSaturday, MaxSunday = MaxSunday, MaxWeek = MaxWeek, MaxMonth = MaxMonth, ActivateUsingTime = ActivateUsingTime, AccessHour = AccessHour?.Select(h => h.Convert()).ToList() };

            return value;
        }

        /// <summary>
        /// value must not be null. State is cast with no range check, and the minute limits are
        /// copied without checking them against the constants.
        /// </summary>
        public static InternetControlSettings Convert(InetCtrlSettings value)
        {
            var row = new InternetControlSettings() { State = (UserType?)value.State, AuditHttp = value.AuditHttp, MaxMonday = value.MaxMonday, MaxTuesday = value.MaxTuesday, MaxWednesday = value.MaxWednesday, MaxThursday = value.MaxThursday, MaxFriday = value.MaxFriday, MaxSaturday = value.MaxSaturday, MaxSunday = value.MaxSunday, MaxWeek = value.MaxWeek, MaxMonth = value.MaxMonth, ActivateUsingTime = value.ActivateUsingTime };
            // If the contract has no hour rows, AccessHour stays null.
            if (value.AccessHour != null)
            {
                row.AccessHour = value.AccessHour.Select(InternetTimeItem.Convert).ToList();
            }

            return row;
        }
#pragma warning restore 1591
    }
}
