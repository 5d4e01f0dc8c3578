/*
 * Hands a ClientTreeSelectEventParam to subscribers and stores it by reference, without making a
 * copy.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events
{
    public sealed class ClientTreeSelectedEvent
    {
        public ClientTreeSelectEventParam Param { get; private set; }

        public ClientTreeSelectedEvent(ClientTreeSelectEventParam param)
        {
            Param = param;
        }
    }
}
