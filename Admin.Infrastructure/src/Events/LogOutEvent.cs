/*
 * Holds one ShowInfo flag, which is set in the constructor and is read-only afterwards.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events
{
    public sealed class LogOutEvent
    {
        public bool ShowInfo { get; private set; }

        public LogOutEvent(bool showInfo)
        {
            ShowInfo = showInfo;
        }
    }
}
