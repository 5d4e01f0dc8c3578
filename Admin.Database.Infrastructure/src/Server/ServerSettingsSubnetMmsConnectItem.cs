/*
 * Holds two settings for a subnet server's link to the main server: a sync interval kept as a
 * string and a flag for notifying new logs. GetDefault fills both and the copy constructor
 * duplicates them.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server
{
    [DataContract]
    public class ServerSettingsSubnetMmsConnectItem
    {
        /// <summary>
        /// init true gives "15" and false gives "0". The interval is a string, so callers that need
        /// a number must parse it.
        /// </summary>
        public static ServerSettingsSubnetMmsConnectItem GetDefault(bool init = true)
        {
            return new ServerSettingsSubnetMmsConnectItem
            {
                SyncAllDataMainServerInterval = init ? "15" : "0",
                NotifyNewLogsToMainServer = false
            };
        }

        public ServerSettingsSubnetMmsConnectItem()
        {
        }

        /// <summary>
        /// A null source leaves both values null.
        /// </summary>
        public ServerSettingsSubnetMmsConnectItem(ServerSettingsSubnetMmsConnectItem other)
        {
            if (other != null)
            {
                SyncAllDataMainServerInterval = other.SyncAllDataMainServerInterval;
                NotifyNewLogsToMainServer = other.NotifyNewLogsToMainServer;
            }
        }

        [DataMember]
        public string SyncAllDataMainServerInterval { get; set; }

        [DataMember]
        public bool? NotifyNewLogsToMainServer { get; set; }
    }
}
