/*
 * POP3, IMAP and SMTP settings, each with a process flag, a port and a timeout flag, all nullable
 * so an unset value can be told apart; HasUndef is true while any of the nine is null.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
	[DataContract]
	public class MailPortViewOptions
	{
		[DataMember]
		public bool? ProcessPop3 { get; set; }

		[DataMember]
		public bool? ProcessImap { get; set; }

		[DataMember]
		public bool? ProcessSmtp { get; set; }

		[DataMember]
		public int? Pop3Port { get; set; }

		[DataMember]
		public int? ImapPort { get; set; }

		[DataMember]
		public int? SmtpPort { get; set; }

		[DataMember]
		public bool? TimeoutPop3 { get; set; }

		[DataMember]
		public bool? TimeoutImap { get; set; }

		[DataMember]
		public bool? TimeoutSmtp { get; set; }

		[XmlIgnore]
		[IgnoreDataMember]
		public bool HasUndef
		{
			get
			{
				return (ProcessPop3 == null
				        || Pop3Port == null
				        || ProcessImap == null
				        || ImapPort == null
				        || ProcessSmtp == null
				        || SmtpPort == null
				        || TimeoutPop3 == null
				        || TimeoutImap == null
				        || TimeoutSmtp == null);
			}
		}

		public MailPortViewOptions()
		{ }

		/// <summary>
		/// A null source leaves all nine members null, so HasUndef is then true.
		/// </summary>
		public MailPortViewOptions(MailPortViewOptions other)
		{
			if (other != null)
			{
				ProcessPop3 = other.ProcessPop3;
				ProcessImap = other.ProcessImap;
				ProcessSmtp = other.ProcessSmtp;
				Pop3Port = other.Pop3Port;
				ImapPort = other.ImapPort;
				SmtpPort = other.SmtpPort;
				TimeoutPop3 = other.TimeoutPop3;
				TimeoutImap = other.TimeoutImap;
				TimeoutSmtp = other.TimeoutSmtp;
			}
		}

		/// <summary>
		/// Ports are the standard ones: 110 for POP3, 143 for IMAP and 25 for SMTP. Only the
		/// process flags follow enabled; timeouts are true either way, so GetDefault(false) still
		/// yields a fully defined set with HasUndef false.
		/// </summary>
		public static MailPortViewOptions GetDefault(bool enabled)
		{
			return new MailPortViewOptions
			{
				ProcessPop3 = enabled,
				ProcessImap = enabled,
				ProcessSmtp = enabled,
				Pop3Port = 110,
				ImapPort = 143,
				SmtpPort = 25,
				TimeoutPop3 = true,
				TimeoutImap = true,
				TimeoutSmtp = true
			};
		}
	}
}
