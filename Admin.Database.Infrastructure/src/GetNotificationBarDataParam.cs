/*
 * Data contract for a notification bar query: the servers to ask, a start date, and the wanted
 * types as a NotificationType value from the server models.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class GetNotificationBarDataParam
    {
        [DataMember]
        public List<string> ServerNames { get; set; }

        [DataMember]
        public DateTime DateFrom { get; set; }

        [DataMember]
        public Admin.Server.Infrastructure.Models.NotificationType NotificationTypes { get; set; }
    }
}
