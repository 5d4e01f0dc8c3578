/*
 * Serializable contract for a report document: language, optional tenant, title, type, read-only
 * and enabled flags, and the list of module configurations it contains.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Report
{
    [System.Serializable]
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class ReportDocumentConfiguration
    {
        [DataMember]
        public string Language { get; set; }
        [DataMember]
        public long? TenantId { get; set; }
        [DataMember]
        public List<ReportModuleConfigurationData> ModuleConfigList { get; set; }
        [DataMember]
        public string Title { get; set; }
        [DataMember]
        public Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabReportdocumentconfig.Type Type { get; set; }
        [DataMember]
        public bool IsReadOnly { get; set; }
        [DataMember]
        public bool IsEnabled { get; set; }

        public override string ToString()
        {
            // The output omits Type, IsReadOnly and IsEnabled and starts with a leading ", ", e.g.
            // ", Language: en, Title: T, TenantId: , ModuleConfigList: ()".
            StringBuilder builder = new StringBuilder();
            builder.Append(", Language: " + this.Language);
            builder.Append(", Title: " + this.Title);
            builder.Append(", TenantId: " + this.TenantId);
            builder.Append(", ModuleConfigList: (");
            // A null list yields empty parentheses. Otherwise the modules are comma-joined through
            // their own ToString, which ReportModuleConfigurationData does not override, so each
            // one prints its type name.
            if (this.ModuleConfigList != null)
            {
                builder.Append(string.Join(",", this.ModuleConfigList));
            }
            builder.Append(')');
            return builder.ToString();
        }
    }
}
