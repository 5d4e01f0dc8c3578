/*
 * Carries one NotificationBarRequestType, fixed by the constructor and exposed to subscribers as
 * read-only.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events
{
    public sealed class RequestTreeSelectEvent
    {
        public NotificationBarRequestType RequestType { get; private set; }

        public RequestTreeSelectEvent(NotificationBarRequestType requestType)
        {
            RequestType = requestType;
        }
    }
}
