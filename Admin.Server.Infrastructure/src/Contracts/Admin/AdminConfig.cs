/*
 * Data contract with three optional dialog flags. Each is nullable and starts as null, so a flag
 * that was never set stays distinct from false.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Admin
{
	[DataContract(Name = nameof(AdminConfig), Namespace = Constants.DefaultContractNamespace)]
	public class AdminConfig
	{
		#region Fields
		#endregion

		#region Properties

		[DataMember]
		public bool? ShowMiiDialog { get; set; } = null;

		[DataMember]
		public bool? ShowDefenseReportDialog { get; set; } = null;

		[DataMember]
		public bool? ShowActivateProtectionTechnologiesDialog { get; set; } = null;
		#endregion
	}
}
