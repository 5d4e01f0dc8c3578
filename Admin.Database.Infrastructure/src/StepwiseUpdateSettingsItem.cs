/*
 * Holds the settings of a stepwise (staged) update as a serializable data contract: an enabled
 * flag, automatic selection, step and day counts, and the IDs of the first-stage clients. The copy
 * constructor and both Convert methods give the target its own new list, so later edits to one
 * side's list do not reach the other. GetDefault builds a disabled starting value with an empty
 * client list. The conversions map FirstStageClients to the contract's
 * FirstStageClientNetgroupIds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Update;
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class StepwiseUpdateSettingsItem
    {
        public StepwiseUpdateSettingsItem() { }
        /// <summary>
        /// FirstStageClients is copied into a new list, and a null list stays null. A null argument
        /// leaves every member null.
        /// </summary>
        public StepwiseUpdateSettingsItem(StepwiseUpdateSettingsItem other)
        {
            if (other != null)
            {
                Enabled = other.Enabled;
                SelectAuto = other.SelectAuto;
                StepCount = other.StepCount;
                DayCount = other.DayCount;
                FirstStageClients = other.FirstStageClients != null ? new List<int>(other.FirstStageClients.ToList()) : null;
            }
        }

        [DataMember]
        public bool? Enabled { get; set; }

        [DataMember]
        public bool? SelectAuto { get; set; }

        [DataMember]
        public int? StepCount { get; set; }

        [DataMember]
        public int? DayCount { get; set; }

        [DataMember]
        [CompareProperties(true)]
        public List<int> FirstStageClients { get; set; }
        
        
        /// <summary>
        /// Enabled is always false and the client list is empty, not null. With init true the
        /// result has SelectAuto true and 3 steps over 3 days; with init false, SelectAuto is false
        /// and both counts are 0.
        /// </summary>
        public static StepwiseUpdateSettingsItem GetDefault(bool init = true)
        {
            return new StepwiseUpdateSettingsItem
            {
                Enabled = false,
                SelectAuto = init ? true : false,
                DayCount = init ? 3 : 0,
                StepCount = init ? 3 : 0,
                FirstStageClients = new List<int>(),
            };
        }
        /// <summary>
        /// value.FirstStageClientNetgroupIds must not be null, because the List&lt;int&gt;
        /// constructor throws ArgumentNullException on a null collection. The instance Convert, by
        /// contrast, keeps a null list as null.
        /// </summary>
        public static StepwiseUpdateSettingsItem Convert(StepwiseUpdateSettings value)
        {
           return new StepwiseUpdateSettingsItem
            {
                Enabled = value.Enabled,
                DayCount = value.DayCount,
                FirstStageClients = new List<int>(value.FirstStageClientNetgroupIds),
                SelectAuto = value.SelectAuto,
                StepCount = value.StepCount
            };
        }
        /// <summary>
        /// Copies FirstStageClients into a new list so the contract object does not share it with
        /// this item. A null list is passed on as null.
        /// </summary>
        public StepwiseUpdateSettings Convert()
        {
            return new StepwiseUpdateSettings
            {
                DayCount = this.DayCount,
                Enabled = this.Enabled,
                SelectAuto = this.SelectAuto,
                StepCount = this.StepCount,
                FirstStageClientNetgroupIds = FirstStageClients != null ? new List<int>(FirstStageClients) : null
            };
        }
    }
}
