/*
 * Groups six nullable job-behaviour flags, where null means the flag is not set, and maps them to
 * and from the ScanJobParam contract. GetDefault fills every flag and the copy constructor copies
 * them one by one. The two Convert methods move all six values unchanged in each direction.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract()]
    public class JobParam
    {
        [DataMember()]
        public bool? UserMayCancelJob { get; set; }

        [DataMember()]
        public bool? NotifyUser { get; set; }

        [DataMember()]
        public bool? ReportProgress { get; set; }

        [DataMember()]
        public bool? ShutDownWhenFinished { get; set; }
        [DataMember()]
        public bool? IsEnabled { get; set; }

        [DataMember()]
        public bool? ResumeJobIfOffline { get; set; }

        public JobParam() { }

        public JobParam(JobParam other)
        {
            // A null source leaves all six flags null.
            if (other != null)
            {
                UserMayCancelJob = other.UserMayCancelJob;                
                ShutDownWhenFinished = other.ShutDownWhenFinished;
                NotifyUser = other.NotifyUser;
                ReportProgress = other.ReportProgress;
                IsEnabled = other.IsEnabled;
                ResumeJobIfOffline = other.ResumeJobIfOffline;
            }
        }

        /// <summary>
        /// Every flag gets a value: cancelling by the user and shutting down are off, while
        /// notifying, progress reporting, enabling and resuming are on.
        /// </summary>
        public static JobParam GetDefault()
        {
            return new JobParam()
            {
                UserMayCancelJob = false,
                ShutDownWhenFinished = false,
                NotifyUser = true,
                ReportProgress = true,
                IsEnabled = true,
                ResumeJobIfOffline = true
            };
        }

        /// <summary>
        /// Builds a new contract object on each call; nothing is shared with this instance.
        /// </summary>
        public Admin.Server.Infrastructure.Contracts.Jobs.ScanJobParam Convert()
        {
            return new Admin.Server.Infrastructure.Contracts.Jobs.ScanJobParam()
            {
                IsEnabled = IsEnabled,
                NotifyUser = NotifyUser,
                ReportProgress = ReportProgress,
                ResumeJobIfOffline = ResumeJobIfOffline,
                ShutDownWhenFinished = ShutDownWhenFinished,
                UserMayCancelJob = UserMayCancelJob
            };
        }

        /// <summary>
        /// source is read without a null check, so a null argument throws NullReferenceException;
        /// null flags inside it pass through as null.
        /// </summary>
        public static JobParam Convert(Admin.Server.Infrastructure.Contracts.Jobs.ScanJobParam source)
        {
            return new JobParam()
            {
                IsEnabled = source.IsEnabled,
                NotifyUser = source.NotifyUser,
                ReportProgress = source.ReportProgress,
                ResumeJobIfOffline = source.ResumeJobIfOffline,
                ShutDownWhenFinished = source.ShutDownWhenFinished,
                UserMayCancelJob = source.UserMayCancelJob
            };
        }
    }
}
