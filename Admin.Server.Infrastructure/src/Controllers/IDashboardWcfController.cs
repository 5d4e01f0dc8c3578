/*
 * WCF service contract for the dashboard, exposed as DashboardChannel under the admin service
 * namespace. Callers get statistics, status items, top lists and notification bar counts for sets
 * of netgroup ids. They can also read or write the client feature settings of one netgroup. Each
 * operation sets its wire name explicitly, so renaming a C# method leaves the contract unchanged,
 * while changing a Name breaks existing clients.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Dashboard;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Controllers
{
	[ServiceContract(
		Namespace = Constants.AdminServiceNamespace,
		Name = "DashboardChannel"
	)]
	public interface IDashboardWcfController
	{
		[OperationContract(Name = "AddInfectedTestReport")]
		bool AddInfectedTestReport();

		[OperationContract(Name = "GetClientFeatureSettings")]
		GetClientFeatureSettingsResult GetClientFeatureSettings(int netgroupId);

		[OperationContract(Name = "GetClientStatistics")]
		List<ClientStatisticsDto> GetClientStatistics(List<int> netgroupIds);

		/// <summary>
		/// Unlike the other list queries, this one also takes a server name besides the netgroup
		/// ids.
		/// </summary>
		[OperationContract(Name = "GetClientStatusItems")]
		List<ClientStatusDto> GetClientStatusItems(List<int> netgroupIds, string serverName);

		[OperationContract(Name = "GetClientStateStatistics")]
		GetClientStateStatisticsResult GetClientStateStatistics(List<int> netgroupIds);

		[OperationContract(Name = "GetDashboardReportStatus")]
		GetDashboardReportStatusResult[] GetDashboardReportStatus(GetDashboardReportStatusParam param);

		[OperationContract(Name = "GetNotificationBarData")]
		NotificationBarDataDto GetNotificationBarData(DateTime notificationStartDate, int notificationType);

		[OperationContract(Name = "GetToplistInfectedClients")]
		List<InfectionInfo> GetToplistInfectedClients(GetToplistInfectedClientsParam param);

		[OperationContract(Name = "GetToplistSenders")]
		List<GetToplistSendersDto> GetToplistSenders(GetToplistSendersParam param);

		[OperationContract(Name = "GetToplistVirusNames")]
		List<GetToplistVirusNamesDto> GetToplistVirusNames(GetToplistVirusNamesParam param);

		/// <summary>
		/// Returns nothing, but because IsOneWay is not set the call still waits for the reply, so
		/// faults reach the caller.
		/// </summary>
		[OperationContract(Name = "SetClientFeatureSettings")]
		void SetClientFeatureSettings(SetClientFeatureSettingsParam param);

		[OperationContract(Name = "CheckConnectivity")]
		IEnumerable<EndpointConnectivityResult> CheckConnectivity();
	}
}
