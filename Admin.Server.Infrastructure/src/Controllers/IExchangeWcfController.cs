/*
 * Declares the WCF service contract for work on Exchange clients: activating a client, adding
 * anti-spam filters, reading and applying Exchange and anti-spam settings for lists of netgroup
 * ids, browsing files and asking about capabilities. Each operation states its wire name
 * explicitly, equal to the method name, so renaming a C# method on its own leaves the wire name
 * unchanged.
 */
using System.Collections.Generic;
using System.ServiceModel;

using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Exchange;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabExchangesettings;
using Capabilities = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabExchangesettings.Capabilities;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Controllers
{
	/// <summary>
	/// Name and namespace fix the contract on the wire independently of the interface name.
	/// </summary>
	[ServiceContract(
		Namespace = Constants.AdminServiceNamespace,
		Name = "ExchangeChannel"
	)]
	public interface IExchangeWcfController
	{
		[OperationContract(Name = "AddAntiSpamFilter")]
		void AddAntiSpamFilter(AddAntiSpamFilterParam p);

		/// <summary>
		/// None of these operations sets IsOneWay, so even the void ones make the caller wait for
		/// the reply and receive any fault.
		/// </summary>
		[OperationContract(Name = "ActivateExchangeClient")]
		void ActivateExchangeClient(string client);

		[OperationContract(Name = "ApplyExchangeAntiSpamSettings")]
		void ApplyExchangeAntiSpamSettings(List<int> netgroupIds, ExchangeAntiSpamSettings antiSpamSettings);

		/// <summary>
		/// The settings go to every group in netgroupIds as one object, and no per-group values are
		/// passed.
		/// </summary>
		[OperationContract(Name = "ApplyExchangeSettings")]
		void ApplyExchangeSettings(List<int> netgroupIds, ExchangeSettingsParam settings);

		/// <summary>
		/// selectedId is a plain int here but nullable in GetExchangeSettings.
		/// </summary>
		[OperationContract(Name = "GetExchangeAntiSpamSettings")]
		GetExchangeAntiSpamSettingsResult GetExchangeAntiSpamSettings(List<int> netgroupIds, int selectedId);

		[OperationContract(Name = "GetExchangeSettings")]
		GetExchangeSettingsResult GetExchangeSettings(List<int> netgroupIds, int? selectedId);

		[OperationContract(Name = "BrowseExchangeFiles")]
		List<BrowseExchangeFilesResult> BrowseExchangeFiles(BrowseExchangeFilesParam param);

		[OperationContract(Name = "GetIsCloseGapExchangeClientsOnly")]
		bool GetIsCloseGapExchangeClientsOnly(UpdateType updateType, List<int> netgroupIds);

		[OperationContract(Name = "GetMobileExchangeSettings")]
		GetMoblieExchangeSettingsResult GetMobileExchangeSettings(int netgroupId);

		/// <summary>
		/// Capabilities is the alias for the type nested in TabExchangesettings, set at the top so
		/// that this name cannot resolve to another type.
		/// </summary>
		[OperationContract(Name = "HasCapability")]
		bool HasCapability(int netgroupId, Capabilities capability);

		/// <summary>
		/// The result is nullable, so null reaches the caller as a distinct answer from false.
		/// </summary>
		[OperationContract(Name = "IsAntiSpamEnabled")]
		bool? IsAntiSpamEnabled(List<int> netgroupIds);
	}
}
