/*
 * Serializable data for a mail options dialog, holding the SMTP server, the sender address and the
 * port, with the port kept as text.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class MailOptionsDialogData
    {
        [DataMember]
        public string SmptServerName { get; set; }

        [DataMember]
        public string EmailSender { get; set; }

        [DataMember]
        public string Port { get; set; }

        /// <summary>
        /// Defaults to an empty server and sender and to the port "25", which is stored as a string
        /// rather than a number.
        /// </summary>
        public static MailOptionsDialogData GetDefaults()
        {
            return new MailOptionsDialogData
            {
                SmptServerName = "",
                Port = "25",
                EmailSender = "",
            };
        }
    }
}
