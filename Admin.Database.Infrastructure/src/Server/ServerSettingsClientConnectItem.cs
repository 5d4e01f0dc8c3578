/*
 * Holds two client-connection settings for a server, a check interval and a notify flag, both
 * nullable. A factory supplies starting values and a copy constructor duplicates an item.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server
{
    [DataContract]
    public class ServerSettingsClientConnectItem
    {
        /// <summary>
        /// init true gives an interval of 5 and false gives 0; the flag is false either way.
        /// </summary>
        public static ServerSettingsClientConnectItem GetDefault(bool init = true)
        {
            return new ServerSettingsClientConnectItem
            {
                CheckClientUpdateInterval = init ? 5 : 0,
                NotifySeverOptionToClient = false
            };
        }

        public ServerSettingsClientConnectItem()
        {
        }

        /// <summary>
        /// A null source leaves both values null, unlike GetDefault, which always fills them.
        /// </summary>
        public ServerSettingsClientConnectItem(ServerSettingsClientConnectItem other)
        {
            if (other != null)
            {
                CheckClientUpdateInterval = other.CheckClientUpdateInterval;
                NotifySeverOptionToClient = other.NotifySeverOptionToClient;
            }
        }

        [DataMember]
        public int? CheckClientUpdateInterval { get; set; }

        [DataMember]
        public bool? NotifySeverOptionToClient { get; set; }
    }
}
