/*
 * Holds one NotificationType, which can only be set through the constructor and is then read by
 * subscribers.
 */
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events
{
    public sealed class RefreshNotificationBarDataEvent
    {
        public NotificationType NotificationType { get; private set; }

        public RefreshNotificationBarDataEvent(NotificationType t)
        {
            NotificationType = t;
        }
    }
}
