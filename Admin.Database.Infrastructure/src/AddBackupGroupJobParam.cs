/*
 * Request payload that pairs a backup job definition with the IDsParam of group identifiers it is
 * added to.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class AddBackupGroupJobParam
    {
        #region data members

        /// <summary>
        /// Parent netgroup identifier.
        /// </summary>
        [DataMember]
        public IDsParam GroupIDs { get; set; }

        [DataMember]
        public BackupJobDefinitionItem BackupJob { get; set; }
        #endregion
    }
}
