using System.ComponentModel.Composition;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    /// <summary>
    /// Edits the schedule handed to Init, in place; the caller passes a copy and takes
    /// Schedule.Settings back on commit.
    /// </summary>
    [Export(typeof(IServerUpdateIntervalDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ServerUpdateIntervalDialogViewModel : ViewModel, IServerUpdateIntervalDialogViewModel
    {
        public ScheduleItemViewModel Schedule
        {
            get { return GetValue<ScheduleItemViewModel>("Schedule", null); }
            private set { SetValue("Schedule", value); }
        }

        public void Init(ScheduleItem schedule)
        {
            Schedule = new ScheduleItemViewModel(schedule);
        }
    }
}
