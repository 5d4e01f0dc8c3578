/*
 * Tri-state client options where null means undefined; HasUndef reports whether any of the four is
 * unset, and GetDefault supplies a fully defined set.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure

{
	[DataContract]
	public class ClientExtendedParam
	{
		[DataMember]
		public bool? AuditHttp { get; set; }

		[DataMember]
		public bool? AvoidTimeout { get; set; }

		[DataMember]
		public bool? AVAuditSizeLimit { get; set; }

		[DataMember]
		public bool? UseAntiSpam { get; set; }

		[XmlIgnore]
		[IgnoreDataMember]
		public bool HasUndef
		{
			get
			{
				return AuditHttp == null
						|| AvoidTimeout == null
						|| AVAuditSizeLimit == null
						|| UseAntiSpam == null;
			}
		}

		public ClientExtendedParam()
		{ }

		/// <summary>
		/// Passing null leaves all four options null, so HasUndef is then true.
		/// </summary>
		public ClientExtendedParam(ClientExtendedParam other)
		{
			if (other != null)
			{
				AuditHttp = other.AuditHttp;
				AvoidTimeout = other.AvoidTimeout;
				AVAuditSizeLimit = other.AVAuditSizeLimit;
				UseAntiSpam = other.UseAntiSpam;
			}
		}

		/// <summary>
		/// Three options default to true and UseAntiSpam to false; none is null, so HasUndef is
		/// false for the result.
		/// </summary>
		public static ClientExtendedParam GetDefault()
		{
			return new ClientExtendedParam
			{
				AuditHttp = true,
				AvoidTimeout = true,
				AVAuditSizeLimit = true,
				UseAntiSpam = false
			};
		}
	}
}
