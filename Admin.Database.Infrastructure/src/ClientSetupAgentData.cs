/*
 * Holds the three update settings also found in ClientSetupAgentParam, plus a list of client tree
 * items; unlike that type it carries no data contract attributes.
 */
using System.Collections.Generic;

using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ServerSettings;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
	public class ClientSetupAgentData
	{
		public SignatureFilesUpdateSettingsItem VirusUpdateItem { get; set; }
		public ApplicationFilesUpdateSettingsItem ProgramUpdateItem { get; set; }
		public UpdateServerSettings UpdateAuthItem { get; set; }
		public List<ClientTreeItem> Clients { get; set; }
	}
}
