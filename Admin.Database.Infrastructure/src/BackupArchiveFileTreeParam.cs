/*
 * Serializable argument naming a machine, a server, a DbId and a tree Node for a backup archive
 * file tree request.
 */
using System;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class BackupArchiveFileTreeParam
    {
        /// <summary>
        /// The only constructor sets all four values, and no parameterless constructor is declared.
        /// </summary>
        public BackupArchiveFileTreeParam(String machineName, int dbId, String node, String serverName)
        {
            MachineName = machineName;
            DbId = dbId;
            Node = node;
            ServerName = serverName;
        }

        [DataMember]
        public String MachineName { get; set; }

        [DataMember]
        public String ServerName { get; set; }

        [DataMember]
        public int DbId { get; set; }

        [DataMember]
        public String Node { get; set; }
    }
}
