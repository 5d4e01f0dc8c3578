/*
 * WCF service contract for client installation, exposed as InstallChannel. The package creation
 * calls report Started, AlreadyRunning or SignatureUpdateNeccessary through
 * CreateInstallPackageResult. The other calls install and uninstall clients, list and delete
 * install packages and records, and read install logs and configuration.
 */
using System.Collections.Generic;
using System.ServiceModel;

using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Install;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Controllers
{
	[ServiceContract(
		Namespace = Constants.AdminServiceNamespace,
		Name = "InstallChannel"
	)]
	public interface IInstallWcfController
	{
		[OperationContract(Name = "CreateLiMaInstallScript")]
		CreateInstallPackageResult CreateLiMaInstallScript(CreateLiMaInstallScriptParam param);

		[OperationContract(Name = "CreateWindowsInstallPackage")]
		CreateInstallPackageResult CreateWindowsInstallPackage(CreateWindowsInstallPackageParam param);

		[OperationContract(Name = "DeleteInstallInfo")]
		void DeleteInstallInfo(List<int> netgroupIds);

		[OperationContract(Name = "GetInstallConfigInfo")]
		InstallConfigInfo GetInstallConfigInfo(int netgroupId);

		[OperationContract(Name = "GetInstallInfo")]
		List<InstallInfo> GetInstallInfo();

		[OperationContract(Name = "GetInstallLog")]
		string GetInstallLog(int logId);

		/// <summary>
		/// The default of false applies only to C# callers compiled against this interface. WCF
		/// does not send parameter defaults, so a generated client must pass the flag itself.
		/// </summary>
		[OperationContract(Name = "GetInstallPackages")]
		List<InstallPackage> GetInstallPackages(bool getOnlyCurrentlyExistingPackages = false);

		[OperationContract(Name = "DeleteInstallPackages")]
		void DeleteInstallPackages(List<InstallPackage> param);

		[OperationContract(Name = "GetIsUninstallPending")]
		bool GetIsUninstallPending(List<int> netgroupIds);

		[OperationContract(Name = "InstallClient")]
		void InstallClient(InstallClientParam param);

		[OperationContract(Name = "UninstallClients")]
		void UninstallClients(UninstallClientsParam param);

		/// <summary>
		/// Takes the same parameter type as CreateLiMaInstallScript.
		/// </summary>
		[OperationContract(Name = "CreateMacInstallPackage")]
		CreateInstallPackageResult CreateMacInstallPackage(CreateLiMaInstallScriptParam param);
	}
}
