/*
 * Serializable carrier of what is needed to log in to an AD server: the AD server and domain
 * names, the user name and password, a further ServerName and an ID.
 */
using System;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    /// <summary>
    /// AD login information.
    /// </summary>
    [DataContract]
    public sealed class AdLoginItem
    {
        [DataMember]
        public String ADServerName { get; set; }
        [DataMember]
        public String Domain { get; set; }
        [DataMember]
        public String UserName { get; set; }
        [DataMember]
        public String Password { get; set; }
        [DataMember]
        public String ServerName { get; set; }
        [DataMember]
        public Int32 ID { get; set; }
    }
}
