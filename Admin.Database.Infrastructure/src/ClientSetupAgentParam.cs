/*
 * Serializable request carrying signature update, program update and update server settings
 * together with a server name; ClientSetupAgentData holds the same three settings with a client
 * list instead.
 */
using System.Runtime.Serialization;

using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ServerSettings;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
	[DataContract]
	public class ClientSetupAgentParam
	{
		[DataMember]
		public SignatureFilesUpdateSettingsItem VirusUpdateItem { get; set; }

		[DataMember]
		public ApplicationFilesUpdateSettingsItem ProgramUpdateItem { get; set; }

		[DataMember]
		public UpdateServerSettings UpdateAuthItem { get; set; }

		[DataMember]
		public string ServerName { get; set; }
	}
}
