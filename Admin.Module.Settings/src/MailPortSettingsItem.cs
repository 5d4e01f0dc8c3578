/*
 * Holds the settings of one mail port; every field is nullable, so an unset value stays distinct
 * from false or zero.
 */
using System.ComponentModel.Composition;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings
{
    public class MailPortSettingsItem
    {
        public bool? AvoidTimeout { get; set; }

        public int? Port { get; set; }

        public bool? ProcessMail { get; set; }

        public string Protocol { get; set; }
    }
}
