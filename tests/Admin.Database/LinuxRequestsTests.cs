/*
 * Tests that LinuxRequests.GetPostfixCommonSettings asks every server in the selection and merges
 * the conflicting clients of all of them. The constructor replaces the static
 * ServiceManager.CreateProvider with a factory for LinuxServer, which answers the login and the
 * postfix read in process, and Dispose restores the saved factory. The xUnit Collection named
 * after CreateProvider groups this class with ServiceManagerTests, which swaps the same static, so
 * the two never run in parallel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Database;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.LegacyAdminService;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Linux;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Controllers;
using Xunit;
using ContractDiffNetgroupItem = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.DiffNetgroupItem;
using IServiceProvider = Dalnolio.AntiVirus.Business.Admin.Database.IServiceProvider;

namespace Dalnolio.AntiVirus.Business.Tests.Database
{
    /// <summary>
    /// LinuxRequests against servers of the test's own, so no network is involved.
    /// </summary>
    [Collection(nameof(ServiceManager.CreateProvider))]
    public class LinuxRequestsTests : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor body, so this keeps the factory that was
        /// in place before the swap.
        /// </summary>
        private readonly Func<IServiceProvider> _createProvider = ServiceManager.CreateProvider;

        public LinuxRequestsTests()
        {
            // Each provider is a new LinuxServer, so each one remembers the server name it was
            // opened for.
            ServiceManager.CreateProvider = () => new LinuxServer();
        }

        public void Dispose()
        {
            ServiceManager.CreateProvider = _createProvider;
        }

        [Fact]
        public void PostfixCommonSettings_KeepTheConflictingClientsOfEveryServer()
        {
            var requests = new RequestManager(null);
            requests.AddLogins(new[] { "mms1", "mms2" }.Select(s => new LoginData { Server = s, Username = "admin", Password = "secret" }));

            // AllItems gives each server its own netgroup IDs, 1 on mms1 and 2 on mms2, and the
            // selected item lies on mms1.
            var result = requests.LinuxRequests.GetPostfixCommonSettings(new GetSettingsParam
            {
                AllItems = new IDsParam(new[] { new IDsParamElem("mms1", new[] { 1 }), new IDsParamElem("mms2", new[] { 2 }) }),
                SelectedItem = new IDParam("mms1", 1)
            });

            // Each server answers with a client named after itself. Sorting makes the check
            // independent of the order in which the servers answered.
            Assert.Equal(new[] { "mms1:client of mms1", "mms2:client of mms2" },
                result.ConflictingClients.Select(c => c.ServerName + ":" + c.Name).OrderBy(n => n));
        }

        /// <summary>
        /// Accepts every login and answers the postfix read with one conflicting client named
        /// after the server.
        /// </summary>
        private sealed class LinuxServer : IServiceProvider, ILinuxWcfController
        {
            /// <summary>
            /// Open sets this and GetPostfixCommonSettings reads it, so Open must be called before
            /// the read.
            /// </summary>
            private string _server;

            public bool Open(string server)
            {
                _server = server;
                return true;
            }

            public TResult Invoke<TService, TResult>(string token, Func<TService, TResult> action)
            {
                return Invoke(token, action, false);
            }

            /// <summary>
            /// A call for the admin controller type is the login check: it gets a successful result
            /// with token "T" without running the action. Every other call runs the action against
            /// this object, which implements ILinuxWcfController. The cast through object is what
            /// lets a generic type be cast.
            /// </summary>
            public TResult Invoke<TService, TResult>(string token, Func<TService, TResult> action, bool isReAuth)
            {
                if (typeof(TService) == typeof(IMmsServiceAdminWcfController))
                    return (TResult)(object)new CheckLoginResult { Result = true, Token = "T" };

                return action((TService)(object)this);
            }

            public void Invoke<TService>(string token, Action<TService> action)
            {
                action((TService)(object)this);
            }

            public Admin.Server.Infrastructure.Contracts.Linux.GetPostfixCommonSettingsResult GetPostfixCommonSettings(IEnumerable<int> netgroupIds, int? selectedNetgroupID)
            {
                return new Admin.Server.Infrastructure.Contracts.Linux.GetPostfixCommonSettingsResult
                {
                    Settings = new Admin.Server.Infrastructure.Contracts.Linux.PostfixCommonSettings { EnableAntiVirus = true },
                    ConflictSettings = new PostfixCommonSettingsConflictSettings(),
                    ConflictClients = new List<ContractDiffNetgroupItem> { new ContractDiffNetgroupItem { Name = "client of " + _server, NetgroupId = netgroupIds.First() } }
                };
            }

            /// <summary>
            /// Members this test doesn't use throw, so an unexpected call makes the test fail.
            /// </summary>
            public Admin.Server.Infrastructure.Contracts.Linux.GetPostfixAntiSpamSettingsResult GetPostfixAntiSpamSettings(IEnumerable<int> netgroupIds, int? selectedNetgroupID) => throw new NotSupportedException();
            public void ApplyPostfixAntiSpamSettings(ApplyPostfixAntiSpamParam param) => throw new NotSupportedException();
            public void ApplyPostfixCommonSettings(ApplyPostfixCommonSettingsParam param) => throw new NotSupportedException();
            public void ApplySquidSettings(ApplySquidSettingsParam squidSettingsParam) => throw new NotSupportedException();
            public Admin.Server.Infrastructure.Contracts.Linux.GetSquidSettingsResult GetSquidSettings(List<int> netgroupIds, int? selectedNetgroupID) => throw new NotSupportedException();

            /// <summary>
            /// There is no connection to close.
            /// </summary>
            public void Close(bool forceAbort = false)
            {
            }

            public void ProviderShouldBeClosedAsSoonAsPossible()
            {
            }

            public void IncrementRefCounter()
            {
            }

            public void Dispose()
            {
            }
        }
    }
}
