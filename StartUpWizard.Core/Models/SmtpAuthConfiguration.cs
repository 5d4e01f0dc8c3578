using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabMailoptions;

namespace Dalnolio.AntiVirus.Business.StartUpWizard.Core.Models
{
    /// <summary>
    /// SMTP authentication of the mail server set up for the defense report.
    /// </summary>
    public class SmtpAuthConfiguration
    {
        public bool AuthEvent { get; set; }

        public int AuthEventInterval { get; set; }

        public SmtpAuthMode AuthMode { get; set; }

        public string PopServer { get; set; }

        public string UserName { get; set; }

        public string UserPassword { get; set; }
    }
}
