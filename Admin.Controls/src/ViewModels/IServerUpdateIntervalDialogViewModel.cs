using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    /// <summary>
    /// The dialog that edits the schedule of an update.
    /// </summary>
    public interface IServerUpdateIntervalDialogViewModel
    {
        void Init(ScheduleItem schedule);
    }
}
