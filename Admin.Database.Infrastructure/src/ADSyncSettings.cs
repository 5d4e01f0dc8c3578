/*
 * Holds the serializable settings for AD synchronization. Every field is nullable, so an unset
 * value can be told apart from a set one. The copy constructor copies all five fields, and
 * GetDefault builds the starting values.
 */
using System;
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabServer;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class ADSyncSettings
    {   
        public ADSyncSettings()
        {            
        }

        /// <summary>
        /// Copies field by field; with a null argument the new instance keeps all properties null,
        /// unlike the values GetDefault gives.
        /// </summary>
        public ADSyncSettings(ADSyncSettings other)
        {
            if (other != null)
            {
                Enabled = other.Enabled;
                Interval = other.Interval;
                LastSync = other.LastSync;
                IntervalUnit = other.IntervalUnit;
                TimeOfDay = other.TimeOfDay;
            }
        }

        [DataMember]
        public bool? Enabled { get; set; }        

        [DataMember]
        public int? Interval { get; set; }

        [DataMember]
        public ADSyncIntervalTimeUnit? IntervalUnit { get; set; }

        [DataMember]
        public DateTime? TimeOfDay { get; set; }

        [DataMember]
        public DateTime? LastSync { get; set; }
        

        /// <summary>
        /// With init true the interval is 6 hours, and with false it is 0 hours. In both cases
        /// Enabled is false, and TimeOfDay and LastSync stay null.
        /// </summary>
        internal static ADSyncSettings GetDefault(bool init = true)
        {
            return new ADSyncSettings
                       {
                           Enabled = false,
                           Interval = init ? 6: 0,                          
                           IntervalUnit = ADSyncIntervalTimeUnit.Hour,
                       };
        }
    }
}
