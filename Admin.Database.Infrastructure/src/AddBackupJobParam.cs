/*
 * Request payload that pairs a backup job definition with a list of netgroup identifiers, each in
 * its own IDParam rather than one shared IDsParam.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class AddBackupJobParam
    {
        #region data members

        [DataMember]
        public BackupJobDefinitionItem BackupJob { get; set; }

        /// <summary>
        /// Parent netgroup identifier.
        /// </summary>
        [DataMember]
        public List<IDParam> NetgroupIDs { get; set; }
        #endregion
    }
}
