using ReportScheduleType = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabReportschedule.Type;

namespace Dalnolio.AntiVirus.Business.StartUpWizard.Core.Models
{
    /// <summary>
    /// The user's choices for the defense report email: the subscription and, when asked for, the
    /// mail server that sends it.
    /// </summary>
    public class DefenseReportConfiguration
    {
        public bool Subscribed { get; set; }

        public string MailAddress { get; set; }

        public ReportScheduleType ScheduleType { get; set; }

        public bool ConfigureMailServer { get; set; }

        public string MailServer { get; set; }

        public int Port { get; set; }

        public string SenderMailAddress { get; set; }

        public SmtpAuthConfiguration SmtpAuthConfiguration { get; set; }
    }
}
