/*
 * Data contract for a server log export request: the server name, a list of integer IDs and the
 * columns to include. The constructor assigns the given lists by reference.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Serverlog
{
    [DataContract]
    public sealed class ExportServerLogParam
    {
        public ExportServerLogParam(string serverName, List<int> ids, List<ExportServerLogColumn> columns)
        {
            ServerName = serverName;
            IDs = ids;
            Columns = columns;
        }

        /// <summary>
        /// Holds the same List instance that was passed to the constructor.
        /// </summary>
        [DataMember] public List<int> IDs { get; set; }

        [DataMember] public string ServerName { get; set; }

        [DataMember] public List<ExportServerLogColumn> Columns { get; set; }
    }
}
