using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Jobs.ViewModels
{
    /// <summary>
    /// A row of the jobs list: a scan job, a backup job definition or a restore job.
    /// </summary>
    public interface IJobItemViewModel
    {
        JobItemType JobItemType { get; }

        IDParam IDParam { get; }

        string ServerName { get; }

        string MachineName { get; }

        string GroupName { get; }

        bool IsGroupJob { get; }

        bool IsEnabled { get; set; }

        /// <summary>
        /// True when the job has a log to show.
        /// </summary>
        bool? HasDetails { get; }
    }
}
