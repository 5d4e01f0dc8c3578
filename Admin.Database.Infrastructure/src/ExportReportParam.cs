/*
 * Data contract that bundles a server name, record IDs and column definitions for a report export.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class ExportReportParam
    {
        [DataMember]
        public List<int> IDs { get; set; }

        [DataMember]
        public string ServerName { get; set; }

        [DataMember]
        public List<ExportReportColumn> Columns { get; set; }

        /// <summary>
        /// Stores the given list references directly, so later edits to the caller's lists show up
        /// here.
        /// </summary>
        public ExportReportParam(string serverName, List<int> ids, List<ExportReportColumn> columns)
        {
            this.ServerName = serverName;
            this.IDs = ids;
            this.Columns = columns;
        }
    }
}
