/*
 * Request for SetClientFeatureSettings, aimed at one netgroup. Every setting other than NetgroupId
 * is nullable and starts as null, so a caller can give values for only some settings.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Dashboard
{
	[DataContract(Name = nameof(SetClientFeatureSettingsParam), Namespace = Constants.DefaultContractNamespace)]
	public sealed class SetClientFeatureSettingsParam
	{
		#region Fields
		#endregion

		#region Properties

		[DataMember]
		public int NetgroupId { get; set; } = 0;

		[DataMember]
		public bool? EnableGuard { get; set; } = null;

		[DataMember]
		public bool? EnableHttp { get; set; } = null;

		[DataMember]
		public bool? EnableFirewall { get; set; } = null;

		/// <summary>
		/// The four control settings are nullable integers rather than flags, so each can carry
		/// more than on and off.
		/// </summary>
		[DataMember]
		public int? ApplicationControl { get; set; } = null;

		[DataMember]
		public int? DeviceControl { get; set; } = null;

		[DataMember]
		public int? ContentControl { get; set; } = null;

		[DataMember]
		public int? AccessControl { get; set; } = null;

		[DataMember]
		public bool? EnableBackgroundScan { get; set; } = null;
		#endregion
	}
}
