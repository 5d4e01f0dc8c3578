/*
 * Holds usage-time limits for a user: a settings type, whether time limits are on, limits in
 * minutes per month, per week and for each weekday, and an hourly access table keyed by time of
 * day. GetDefault builds a fresh instance. It sets each limit to the full length of its period and
 * maps every hour to Days.None.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class ProductivityAccessDataParam
    {
        /// <summary>
        /// Minutes in a full period: 1440 = 24 × 60 for a day, 10080 = 7 × 1440 for a week, and
        /// 43200 = 30 × 1440 for a 30-day month.
        /// </summary>
        public const int MaxDayMin = 1440;
        public const int MaxWeekMin = 10080;
        public const int MaxMonthMin = 43200;

        [DataMember]
        public UserType? Settings { get; set; }

        [DataMember]
        public bool ActivateUsingTime { get; set; }

        // Minuten
        [DataMember]
        public int MaxWeek { get; set; }

        // Minuten
        [DataMember]
        public int MaxMonth { get; set; }

        // Minuten
        [DataMember]
        public Dictionary<DayOfWeek, int> MaxDay { get; set; }

        [DataMember]
        public Dictionary<TimeSpan, Days> AccessHour { get; set; }

        public static ProductivityAccessDataParam GetDefault()
        {
            // Keys run from TimeSpan 0:00 to 23:00 in one-hour steps, giving 24 entries that each
            // start at Days.None.
            Dictionary<TimeSpan, Days> dictionary = new Dictionary<TimeSpan, Days>();

            for (int i = 0; i < 24; i++)
                dictionary.Add(TimeSpan.FromHours(i), Days.None);

            // Each call creates new dictionaries, so a caller can edit the returned object without
            // affecting other defaults.
            var result = new ProductivityAccessDataParam
            {
                Settings = (UserType?)Admin.Server.Infrastructure.Models.UserType.Default,
                ActivateUsingTime = false,
                MaxMonth = MaxMonthMin,
                MaxWeek = MaxWeekMin,
                MaxDay = new Dictionary<DayOfWeek, int>
                {
                    {
                        DayOfWeek.Monday,
                        MaxDayMin
                    },
                    {
                        DayOfWeek.Tuesday,
                        MaxDayMin
                    },
                    {
                        DayOfWeek.Wednesday,
                        MaxDayMin
                    },
                    {
                        DayOfWeek.Thursday,
                        MaxDayMin
                    },
                    {
                        DayOfWeek.Friday,
                        MaxDayMin
                    },
                    {
                        DayOfWeek.Saturday,
                        MaxDayMin
                    },
                    {
                        DayOfWeek.Sunday,
                        MaxDayMin
                    }
                },
                AccessHour = dictionary
            };

            return result;
        }
    }
}
