/*
 * Describes a report document: its id and server, schedule type, language, tenant, title, module
 * list and flags. GetDefault makes an enabled, never-scheduled report with an empty module list.
 * Convert builds one from a server result. DeepClone copies it together with its modules, and
 * HasChanged compares the fields that define the report's content.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.ReportManager;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabReportdocumentconfig;
using ReportScheduleType = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabReportschedule.Type;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class ReportDefinition : IDeepCloneable<ReportDefinition>
    {
        #region [ Properties ]

        [DataMember]
        public int ID { get; set; }

        /// <summary>
        /// Built from ServerName and ID on first read and then cached, so later changes to either
        /// are not reflected. The cache is not serialized.
        /// </summary>
        [XmlIgnore]
        [IgnoreDataMember]
        public IDParam IDParam => _idParam ?? (_idParam = new IDParam(ServerName, ID)).Value;
        private IDParam? _idParam;

        [DataMember]
        public ReportScheduleType ScheduleType { get; set; }

        [DataMember]
        public string ServerName { get; set; }

        [DataMember]
        public string Language { get; set; }

        [DataMember]
        public long? TenantId { get; set; }

        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public List<ReportModuleDefinition> Modules { get; set; }

        [DataMember]
        public bool HasDetails { get; set; }

        [DataMember]
        public bool IsReadOnly { get; set; }

        [DataMember]
        public bool IsEnabled { get; set; }

        [DataMember]
        public Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabReportdocumentconfig.Type Type { get; set; }

        #endregion


        #region [ Constructor ]

        public static ReportDefinition GetDefault(string language)
        {
            return new ReportDefinition
            {
                IsEnabled = true,
                Modules = new List<ReportModuleDefinition>(),
                Language = language,
                ScheduleType = ReportScheduleType.Never
            };
        }

        #endregion

        /// <summary>
        /// Starts from CloneValueTypes's copy, then replaces the module list with a new list of
        /// cloned modules, so editing the clone's modules leaves this object untouched.
        /// </summary>
        public ReportDefinition DeepClone()
        {
            var cloneObject = this.CloneValueTypes();
            if (Modules != null)
            {
                cloneObject.Modules = Modules.Select(m => m.DeepClone()).ToList();
            }
            return cloneObject;
        }

        /// <summary>
        /// ID, ServerName, HasDetails, IsReadOnly, IsEnabled and Type are not compared. other must
        /// not be null.
        /// </summary>
        public bool HasChanged(ReportDefinition other)
        {
            if (TenantId != other.TenantId)
            {
                return true;
            }
            if (Language != other.Language)
            {
                return true;
            }
            if (ScheduleType != other.ScheduleType)
            {
                return true;
            }
            if (Title != other.Title)
            {
                return true;
            }
            // XOR is true when exactly one list is null, so a null list against an empty one
            // counts as a change.
            if (Modules == null ^ other.Modules == null)
            {
                return true;
            }

            if (Modules != null && other.Modules != null)
            {
                // Modules are compared pairwise by position, so the same modules in another order
                // count as changed.
                if (Modules.Count() != other.Modules.Count())
                {
                    return true;
                }
                for (var i = 0; i < Modules.Count(); i++)
                {
                    if(Modules[i].HasChanged(other.Modules[i]))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// A null language becomes an empty string and the title is passed through Unescape.
        /// Modules, ServerName and Type are left unset, so Modules stays null until filled
        /// elsewhere.
        /// </summary>
        public static ReportDefinition Convert(GetReportDefinitionsResult source)
        {
            return new ReportDefinition
            {
                ID = source.Id,
                HasDetails = source.HasDetails,
                Language = source.Language ?? string.Empty,
                ScheduleType = (ReportScheduleType)source.ScheduleType,
                Title = source.Title.Unescape(),
                TenantId = source.TenantId,
                IsEnabled = source.IsEnabled,
                IsReadOnly = source.IsReadOnly
            };
        }
    }
}
