using Dalnolio.AntiVirus.Business.Admin.Module.Default.Views;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels
{
    /// <summary>
    /// The notification bar; its timer runs while a user is logged in.
    /// </summary>
    public interface INotificationBarViewModel
    {
        NotificationBar View { get; }

        void StartTimer();

        void StopTimer();
    }
}
