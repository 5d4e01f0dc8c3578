/*
 * Forwards install-related admin operations to the install WCF controller on one or more servers
 * through RequestManager.Service.Execute. Single-server methods take the target from the
 * parameter's ServerName, convert the parameter to the server contract type and return the call's
 * Value, cast or converted. Multi-server methods build one TaskParam per server or per server
 * group and pass the whole list to Execute in one call. Where results come back, each item is
 * converted together with the server name of the task that produced it, so callers can tell which
 * server it came from.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Database.Install
{
    using System.Collections.Generic;
    using System.Linq;
    using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
    using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client;
    using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Install;
    using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server;
    using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Controllers;
    using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node;

    /// <summary>
    /// Gets RequestManager from the MmsRequestClient base, which the constructor fills from the
    /// injected manager.
    /// </summary>
    public sealed class InstallRequests : MmsRequestClient
    {
        public InstallRequests(RequestManager requestManager)
            : base(requestManager)
        {
        }

        public CreateInstallPackageResult CreateWindowsInstallPackage(CreateWindowsInstallPackageParam param)
        {
            // Single-server calls pass useToken and throwError; the
            // multi-server batches below do not.
            return (CreateInstallPackageResult)RequestManager.Service.Execute<IInstallWcfController, Admin.Server.Infrastructure.Contracts.Install.CreateInstallPackageResult>(param.ServerName, s => s.CreateWindowsInstallPackage(param.Convert()), true, true).Value;
        }

        public CreateInstallPackageResult CreateLiMaInstallScript(CreateLiMaInstallScriptParam param)
        {
            return (CreateInstallPackageResult)RequestManager.Service.Execute<IInstallWcfController, Admin.Server.Infrastructure.Contracts.Install.CreateInstallPackageResult>(param.ServerName, s => s.CreateLiMaInstallScript(param.Convert()), true, true).Value;
        }

        /// <summary>
        /// Takes the same CreateLiMaInstallScriptParam type as the LiMa script method and returns
        /// the same result contract.
        /// </summary>
        public CreateInstallPackageResult CreateMacInstallPackage(CreateLiMaInstallScriptParam param)
        {
            return (CreateInstallPackageResult)RequestManager.Service.Execute<IInstallWcfController, Admin.Server.Infrastructure.Contracts.Install.CreateInstallPackageResult>(param.ServerName, s => s.CreateMacInstallPackage(param.Convert()), true, true).Value;
        }

        public string GetInstallLog(IDParam param)
        {
            return RequestManager.Service.Execute(param.ServerName, (IInstallWcfController s) => s.GetInstallLog(param.ID), true, true).Value;
        }

        public void DeleteInstallPackages(List<InstallPackage> param)
        {
            // Distinct gives one task per server, and each task sends only the packages whose
            // ServerName matches. For example, packages on A, A and B give two tasks: A deletes
            // two packages and B deletes one. An empty list builds no tasks.
            var tasks = param.Select(p => p.ServerName).Distinct().Select(server => new TaskParam<IInstallWcfController>
            {
                Server = server,
                Action = s => s.DeleteInstallPackages(param.Where(p => p.ServerName == server).Select(p => p.Convert()).ToList())
            }).ToList();

            RequestManager.Service.Execute(tasks);
        }

        public List<InstallPackage> GetInstallPackages(GetInstallPackagesParam param)
        {
            // ServerNames is used as given, with no Distinct, so the result contains one task per
            // listed name.
            var tasks = param.ServerNames.Select(server => new TaskParam<IInstallWcfController, List<Admin.Server.Infrastructure.Contracts.Install.InstallPackage>>
            {
                Server = server,
                Action = s => s.GetInstallPackages(param.GetOnlyCurrentlyExistingPackages)
            }).ToList();

            var results = RequestManager.Service.Execute(tasks);

            // Every package list is flattened into a single list, and each package is converted
            // with its task's Server so it keeps its origin; the order follows the results
            // returned by Execute.
            return results.SelectMany(taskResult => taskResult.Value.Select(info => InstallPackage.Convert(info, taskResult.Server))).ToList();
        }

        public void DeleteInstallInfo(IDsParam param)
        {
            // Each IDsParam element pairs a server with its IDs and becomes its own task.
            var tasks = param.Select(elem => new TaskParam<IInstallWcfController>
            {
                Server = elem.ServerName,
                Action = s => s.DeleteInstallInfo(elem.IDs)
            }).ToList();

            RequestManager.Service.Execute(tasks);
        }

        public InstallConfigInfoItem GetInstallConfigInfo(IDParam netgroupId)
        {
            var result = RequestManager.Service.Execute<IInstallWcfController, Admin.Server.Infrastructure.Contracts.Install.InstallConfigInfo>(netgroupId.ServerName, s => s.GetInstallConfigInfo(netgroupId.ID), true, true);
            // A missing result or a null Value yields null instead of a conversion attempt.
            return result?.Value != null ? InstallConfigInfoItem.Convert(result.Value, netgroupId.ServerName) : null;
        }

        public List<InstallInfoItem> GetInstallInfo(List<string> serverNames)
        {
            var tasks = new List<TaskParam<IInstallWcfController, List<Admin.Server.Infrastructure.Contracts.Install.InstallInfo>>>();

            foreach (var server in serverNames)
            {
                // GetInstallInfo takes no arguments, so only the Server field differs between
                // tasks.
                tasks.Add(new TaskParam<IInstallWcfController, List<Admin.Server.Infrastructure.Contracts.Install.InstallInfo>> { Server = server, Action = s => s.GetInstallInfo() });
            }

            var results = RequestManager.Service.Execute(tasks);

            // Results are flattened the same way as packages, each info tagged with the server
            // that returned it.
            return results.SelectMany(taskResult => taskResult.Value.Select(info => InstallInfoItem.Convert(info, taskResult.Server))).ToList();
        }

        public void UninstallClients(IDsParam netgroupIDs, UninstallClientParam param)
        {
            var tasks = new List<TaskParam<IInstallWcfController>>();

            foreach (var p in netgroupIDs)
            {
                tasks.Add(new TaskParam<IInstallWcfController>
                {
                    Server = p.ServerName,
                    Action = s => s.UninstallClients(new UninstallClientsParam
                    {
                        NetgroupIds = p.IDs,
                        DeleteBackupArchives = param.DeleteBackupArchives,
                        UserName = param.UserName
                    })
                });
            }

            RequestManager.Service.Execute(tasks);
        }

        public bool GetIsUninstallPending(IDsParam netgroupIDs)
        {
            var tasks = netgroupIDs.Select(p => new TaskParam<IInstallWcfController, bool>
            {
                Server = p.ServerName,
                Action = s => s.GetIsUninstallPending(p.IDs)
            }).ToList();

            // Returns true as soon as any server reports a pending uninstall; with no elements,
            // Any returns false.
            return RequestManager.Service.Execute(tasks).Any(item => item.Value);
        }

        public void RemoteInstall(RemoteInstallParam param)
        {
            // Builds one InstallClientParam per IDs element; here the variable named server is
            // that element, not a name string. The enum values are cast to int for the contract,
            // and the password goes through LegacyRequests.Convert before it is sent.
            var tasks = param.NetgroupIds.Select(server => new
            {
                server,
                p = new Admin.Server.Infrastructure.Contracts.Install.InstallClientParam
                {
                    UserName = param.Account.Username,
                    LanguageCode = param.LanguageCode,
                    Capabilities = (int)param.Capabilities,
                    Password = RequestManager.LegacyRequests.Convert(param.Account.Password, true),
                    Type = (int)param.InstallType,
                    NetgroupIds = server.IDs,
                    AdditionalFeatures = (int)param.Features,
                    RemoteServerId = param.SelectedRemoteScanServerId == null ? null : (long?)param.SelectedRemoteScanServerId,
                    SelectedHostAddress = param.SelectedHostAddress
                }
            }).Select(t => new TaskParam<IInstallWcfController>
            {
                Server = t.server.ServerName,
                Action = s => s.InstallClient(t.p)
            }).ToList();

            // Sends every install task in one batch. Nothing is returned, so callers get no
            // per-server outcome.
            RequestManager.Service.Execute(tasks);
        }
    }
}
