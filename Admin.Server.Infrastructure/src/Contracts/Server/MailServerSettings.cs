/*
 * Mail delivery configuration: the server, port and sender, an int auth mode with user name and
 * password, reauthentication options, a POP server and a minutes limit.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Server
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class MailServerSettings
    {
        [DataMember]
        public string MailServer { get; set; }
        [DataMember]
        public int MailPort { get; set; }
        [DataMember]
        public string MailSender { get; set; }
        [DataMember]
        public int AuthMode { get; set; }
        [DataMember]
        public string UserName { get; set; }
        /// <summary>
        /// The password is a plain string member and is serialized along with the rest of the
        /// settings.
        /// </summary>
        [DataMember]
        public string UserPassword { get; set; }
        [DataMember]
        public bool Reauthenticate { get; set; }
        [DataMember]
        public int AuthEventInterval { get; set; }
        [DataMember]
        public string PopServer { get; set; }
        [DataMember]
        public int MinutesLimit { get; set; }
    }
}
