/*
 * Holds Postfix anti-virus settings: an enable flag, an action, and body and subject texts, each
 * of which may be null. GetDefault enables anti-virus with action Notify and empty texts.
 * DeepClone copies the four fields by assignment, which is a full copy because they are strings or
 * nullable value types.
 */
using System.Runtime.Serialization;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabPostfixsettings;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Linux
{
	[DataContract]
	public class PostfixCommonSettings
	{
		[DataMember]
		public bool? EnableAntiVirus { get; set; }
		[DataMember]
		public AntiVirusAction? AntiVirusAction { get; set; }
		[DataMember]
		public string AntiVirusBody { get; set; }
		[DataMember]
		public string AntiVirusSubject { get; set; }

		public static PostfixCommonSettings GetDefault()
		{
			var result = new PostfixCommonSettings
			{
				EnableAntiVirus = true,
				AntiVirusAction = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabPostfixsettings.AntiVirusAction.Notify,
				AntiVirusBody = string.Empty,
				AntiVirusSubject = string.Empty,
			};
			return result;
		}
		public PostfixCommonSettings DeepClone()
		{
			var result = new PostfixCommonSettings
			{
				EnableAntiVirus = EnableAntiVirus,
				AntiVirusBody = AntiVirusBody,
				AntiVirusSubject = AntiVirusSubject,
				AntiVirusAction = AntiVirusAction
			};
			return result;
		}
	}
}
