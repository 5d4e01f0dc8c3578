/*
 * Plain copy of AdminConfig's three nullable dialog flags, without any data contract attributes.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Admin
{
	public class AdminConfigDto
	{
		public bool? ShowActivateProtectionTechnologiesDialog { get; set; } = null;
		public bool? ShowMiiDialog { get; set; } = null;
		public bool? ShowDefenseReportDialog { get; set; } = null;
	}
}
