/*
 * Carries one NotificationBarRequestType that is set in the constructor and is read-only
 * afterwards.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events
{
    public sealed class RequestModuleSelectEvent
    {
        public NotificationBarRequestType RequestType { get; private set; }

        public RequestModuleSelectEvent(NotificationBarRequestType requestType)
        {
            RequestType = requestType;
        }
    }
}
