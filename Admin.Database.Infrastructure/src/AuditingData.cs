/*
 * Holds one audit entry: a numeric type, a string key/value payload, and the user, node, server
 * and netgroup it concerns. The constructor sets the type, an empty Data dictionary and the node
 * label. User, Server and NetgroupId are left for the caller to fill.
 */
using System.Collections.Generic;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;
using AuditingDataType = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Log.AuditingDataType;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    /// <summary>
    /// Auditing data
    /// </summary>
    public class AuditingData
    {
        /// <param name="type"></param>
        /// <param name="currentNodeName"></param>
        /// <param name="currentNodeType"></param>
        public AuditingData(
            AuditingDataType type = AuditingDataType.Undefined,
            string currentNodeName = null,
            NetgroupType currentNodeType = NetgroupType.Undefined)
        {
            // Stored as the enum's underlying int, so the Undefined default becomes its number.
            AuditingType = (int)type;
            Data = new Dictionary<string, string>();
            // An MMS node type always gets the fixed label, whatever name is passed. Otherwise a
            // name of "  " becomes "" and "Office" stays "Office".
            Node = currentNodeType == NetgroupType.MMS
                           ? "TreeNodeAllMms"
                           : string.IsNullOrWhiteSpace(currentNodeName) ? string.Empty : currentNodeName;
        }

        public int AuditingType { get; set; }

        public Dictionary<string, string> Data { get; set; }

        public string User { get; set; }

        public string Node { get; set; }

        public string Server { get; set; }

        public int NetgroupId { get; set; }
    }
}
