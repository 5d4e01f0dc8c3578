/*
 * Holds a single Reload flag that is set in the constructor and cannot be changed afterwards.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events
{
    public sealed class ClientTreeReloadEvent
    {
        public bool Reload { get; private set; }

        public ClientTreeReloadEvent(bool reload)
        {
            Reload = reload;
        }
    }
}
