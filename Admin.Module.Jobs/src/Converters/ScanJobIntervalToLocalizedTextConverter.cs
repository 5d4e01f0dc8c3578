using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Module.Jobs.Resources;
using Dalnolio.AntiVirus.Business.Admin.Module.Jobs.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using ControlsRes = Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Jobs.Converters
{
    /// <summary>
    /// Gives the text of the Interval column of the jobs list.
    /// </summary>
    public static class ScanJobIntervalToLocalizedTextConverter
    {
        /// <summary>
        /// One-off scans show the "once" text whatever their interval holds; periodic scans show
        /// their schedule mode, read under "DefaultView.Interval" + mode.
        /// </summary>
        public static string Convert(ScanJobViewModel job)
        {
            if (job.JobType == TabJob.Type.Once || job.JobType == TabJob.Type.ExchangeOnce)
                return ResHelper<ControlsRes>.Get("Common.Oncely");

            return ResHelper<Res>.Get("DefaultView.Interval" + job.ScheduleMode);
        }

        /// <summary>
        /// The full and the partial schedule are listed together, e.g. "Daily / Hourly"; a job with
        /// neither runs only when started by hand.
        /// </summary>
        public static string Convert(BackupJobDefinitionViewModel job)
        {
            var schedules = new[] { job.ScheduleTypeFullBackup, job.ScheduleTypePartialBackup }
                .Where(type => type != BackupJobScheduleType.None)
                .Select(type => ResHelper<Res>.Get("DefaultView.Interval" + type))
                .ToList();

            return schedules.Any() ? string.Join(" / ", schedules) : ResHelper<Res>.Get("DefaultView.IntervalManual");
        }
    }
}
