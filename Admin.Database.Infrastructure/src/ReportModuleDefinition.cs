/*
 * Three data contracts describe one module of a report. ReportModuleInfo holds what the module
 * offers: base query, formats, needed inputs and supported clients. ReportModuleSettings holds the
 * values chosen for it, and ReportModuleDefinition joins the two with a column name mapping. Each
 * DeepClone starts from CloneValueTypes and then replaces nested members and collections with new
 * instances. HasChanged, called by ReportDefinition.HasChanged for each module pair, compares only
 * the base query id and the settings values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabReportmoduleconfig;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class ReportModuleDefinition : IDeepCloneable<ReportModuleDefinition>
    {
        #region [ Properties ]

        [DataMember]
        public ReportModuleInfo ModuleInfo { get; set; }

        [DataMember]
        public ReportModuleSettings ModuleSettings { get; set; }

        [DataMember]
        public Dictionary<string, string> ColumnNamesMapping { get; set; }

        #endregion


        public ReportModuleDefinition DeepClone()
        {
            var result = this.CloneValueTypes();

            if (ModuleInfo != null)
            {
                result.ModuleInfo = ModuleInfo.DeepClone();
            }
            if (ModuleSettings != null)
            {
                result.ModuleSettings = ModuleSettings.DeepClone();
            }
            if (ColumnNamesMapping != null)
            {
                // New dictionary with the same pairs, so adding or removing keys on the clone does
                // not touch the original.
                result.ColumnNamesMapping = new Dictionary<string, string>(ColumnNamesMapping);
            }

            return result;
        }

        /// <summary>
        /// other must not be null. The column name mapping and every info member except BaseQueryID
        /// are left out of the comparison.
        /// </summary>
        internal bool HasChanged(ReportModuleDefinition other)
        {
            // XOR flags a change when exactly one side has module info. After this check both
            // sides are null or both are set, so ModuleInfo is dereferenced only when it exists.
            if (other.ModuleInfo == null ^ ModuleInfo == null)
            {
                return true;
            }
            if(other.ModuleInfo != null && other.ModuleInfo.BaseQueryID != ModuleInfo.BaseQueryID)
            {
                return true;
            }

            // Same XOR guard as for module info, which makes the ModuleSettings reads below safe
            // once other's settings are non-null.
            if(other.ModuleSettings == null ^ ModuleSettings == null)
            {
                return true;
            }
            if (other.ModuleSettings != null)
            {
                // Date bounds compare case-insensitively, so for example "today" and "TODAY" count
                // as equal.
                if(!string.Equals(other.ModuleSettings.DateFrom, ModuleSettings.DateFrom, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
                if (!string.Equals(other.ModuleSettings.DateTo, ModuleSettings.DateTo, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
                if(other.ModuleSettings.ModuleFormat != ModuleSettings.ModuleFormat)
                {
                    return true;
                }
                if(other.ModuleSettings.TopCount != ModuleSettings.TopCount)
                {
                    return true;
                }
                // ClientType is nullable: Equals treats two nulls as equal and counts null against
                // a value as a change.
                if(!other.ModuleSettings.ClientType.Equals(ModuleSettings.ClientType))
                {
                    return true;
                }

            }
            return false;
        }
    }

    [DataContract]
    public class ReportModuleInfo : IDeepCloneable<ReportModuleInfo>
    {
        [DataMember]
        public int BaseQueryID { get; set; }

        [DataMember]
        public List<ReportModuleFormat> AvailableModuleFormats { get; set; }

        [DataMember]
        public bool NeedsTopCount { get; set; }

        [DataMember]
        public bool NeedsClientType { get; set; }

        [DataMember]
        public bool NeedsDateTime { get; set; }

        [DataMember]
        public bool ForceDateTime { get; set; }

        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string Category { get; set; }

        [DataMember]
        public bool IsPatchManagement { get; set; }

        [DataMember]
        public bool AllowedDueToEdition { get; set; }

        [DataMember]
        public System.Collections.ObjectModel.ObservableCollection<ReportModuleClientType> SupportedClients { get; set; }

        [DataMember]
        public int PreviewLimit { get; set; }

        public ReportModuleInfo DeepClone()
        {
            var result = this.CloneValueTypes();

            if (AvailableModuleFormats != null)
            {
                // Select(m => m).ToList() yields a new list holding the same format values.
                result.AvailableModuleFormats = AvailableModuleFormats.Select(m => m).ToList();
            }
            if (SupportedClients != null)
            {
                // New collection filled from the current items, so the clone's collection can
                // change without affecting this one. Collection change handlers are not carried
                // over.
                result.SupportedClients = new System.Collections.ObjectModel.ObservableCollection<ReportModuleClientType>(SupportedClients);
            }
            return result;
        }
    }

    [DataContract]
    public class ReportModuleSettings : IDeepCloneable<ReportModuleSettings>
    {
        [DataMember]
        public ReportModuleFormat ModuleFormat { get; set; }

        [DataMember]
        public int? TopCount { get; set; }

        [DataMember]
        public string DateFrom { get; set; }

        [DataMember]
        public string DateTo { get; set; }

        [DataMember]
        public ReportModuleClientType? ClientType { get; set; }

        public ReportModuleSettings DeepClone()
        {
            return this.CloneValueTypes();
        }
    }
}
