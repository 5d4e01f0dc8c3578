/*
 * Tests AdminService operations that combine several server requests.
 * ServiceManager.CreateProvider points at a provider that logs each call's operation name and
 * arguments and answers from a table each test fills. The constructor builds a RequestManager
 * holding one login for the test server and wraps it in a session manager whose GetDb returns it;
 * Dispose restores the factory. Tests fill Answers, call one AdminService method, then assert on
 * the view data it returns and on Calls and Args, which give both the order and the payload of the
 * requests. The firewall test needs no server and round-trips a rule set through its file bytes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Text;
using Dalnolio.AntiVirus.Business.Admin.Database;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.LegacyAdminService;
using Xunit;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabPolicy;
using IServiceProvider = Dalnolio.AntiVirus.Business.Admin.Database.IServiceProvider;
using Node = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node;
using Log = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Log;

namespace Dalnolio.AntiVirus.Business.Tests.Infrastructure
{
    /// <summary>
    /// AdminService's operations that put several requests together, against controllers of the
    /// test's own behind ServiceManager, and the rule set files it writes and reads itself.
    /// </summary>
    [Collection(nameof(ServiceManager.CreateProvider))]
    public class AdminServiceTests : IDisposable
    {
        private const string Server = "mms.test";

        /// <summary>
        /// Read before the constructor swaps the factory, so Dispose can put it back.
        /// </summary>
        private readonly Func<IServiceProvider> _createProvider = ServiceManager.CreateProvider;
        private readonly FakeServiceProvider _provider = new FakeServiceProvider();
        private readonly AdminService _service;

        public AdminServiceTests()
        {
            ServiceManager.CreateProvider = () => _provider;
            var db = new RequestManager("session");
            // The single login the service uses for the test server; the provider accepts it
            // without checking the password.
            db.AddLogins(new[] { new LoginData { Server = Server, Username = "admin", Password = "secret" } });
            _service = new AdminService(new Session(db), new Version(1, 0));
        }

        public void Dispose()
        {
            ServiceManager.CreateProvider = _createProvider;
        }

        [Fact]
        public void GetClientDetails_JoinsTheOverviewRowNodeAndHardwareOfThatClient()
        {
            // The overview row, the node and the hardware entry all use netgroup 7 so the service
            // can join them for that one client; GetNode echoes back the id it was asked for.
            _provider.Answers["GetClientOverviewItems"] = args => new List<Node.ClientOverviewItem>
            {
                new Node.ClientOverviewItem { NetgroupId = 7, MachineName = "pc7" }
            };
            _provider.Answers["GetNode"] = args => new Node.NetgroupItem { Id = (int)args[0], Name = "pc7" };
            _provider.Answers["GetHardwareInventory"] = args => new List<Node.HardwareInventoryItem>
            {
                new Node.HardwareInventoryItem
                {
                    NetgroupId = 7, MachineName = "pc7", CpuName = "cpu",
                    AllDisksFreeMBStats = new List<Node.StatisticsEntry>(), SysDiskFreeMBStats = new List<Node.StatisticsEntry>()
                }
            };

            // Asks for client 7 on the test server; the server name in the result comes from this
            // IDParam, since the overview answer sets none.
            var details = _service.GetClientDetails(new IDParam(Server, 7));

            Assert.Equal(7, details.ClientViewItem.NetgroupID);
            Assert.Equal(Server, details.ClientViewItem.ServerName);
            Assert.Equal(7, details.NetgroupItem.ID);
            Assert.Equal("cpu", details.HardwareInfo.CpuName);
            // Both list queries must be narrowed to the single requested netgroup id, 7, and not
            // fetch every client.
            Assert.Equal(new List<int> { 7 }, ((Node.GetClientOverviewItemsParam)_provider.Args("GetClientOverviewItems")[0]).NetgroupIds);
            Assert.Equal(new List<int> { 7 }, ((Node.GetHardwareInventoryParam)_provider.Args("GetHardwareInventory")[0]).NetgroupIds);
        }

        [Fact]
        public void SetServerAlertSettingsViewData_RaisesTheTestAlertOnlyWhenAskedAndAfterSaving()
        {
            var param = new SetServerAlertSettingsViewDataParam
            {
                ServerNames = new List<string> { Server },
                MailGroupItems = new List<MailGroupItem>(),
                MailServerSettings = new MailServerSettingsItem { SmtpSettings = new ServerSettingsSmtpAuthItem() }
            };

            // The first save runs without the test flag; saved records how many calls it made, so
            // the second save's calls can be told apart.
            _service.SetServerAlertSettingsViewData(param);
            var saved = _provider.Calls.Count;
            param.PerformTestAlert = true;
            _service.SetServerAlertSettingsViewData(param);

            // Without PerformTestAlert no test report is sent.
            Assert.DoesNotContain("AddInfectedTestReport", _provider.Calls.Take(saved));
            // With the flag, the test report goes out last, after the mail server settings and the
            // mail groups are saved.
            Assert.Equal(new[] { "SetMailServerSettings", "UpdateMailGroups", "AddInfectedTestReport" }, _provider.Calls.Skip(saved));
        }

        [Fact]
        public void DeleteReports_SendsEveryListThatTheReportsPageGathers()
        {
            _service.DeleteReports(new DeleteReportsParam
            {
                IDs = new IDsParam(new[] { new IDParam(Server, 1) }),
                ReportIDsToMarkAsDeleted = new IDsParam(new[] { new IDParam(Server, 2) }),
                ReportIDsForDeleteQuarFileFromClientJobs = new IDsParam(new[] { new IDParam(Server, 1), new IDParam(Server, 2) }),
                QuarFilesToDeleteFromServer = new NamesParam(Server, "q.bin")
            });

            // Apart from GetVersion, each request is made exactly once and in this order.
            Assert.Equal(new[] { "DeleteFileFromQuarantine", "DeleteFile", "SetReportState", "DeleteReports" }, _provider.Calls.Where(c => c != "GetVersion"));
            // Report 2, listed to be marked, goes to SetReportState with state value 102, and
            // report 1 is the only id that DeleteReports gets.
            Assert.Equal(102, ((Log.SetReportStateParam)_provider.Args("SetReportState")[0]).State);
            Assert.Equal(new List<int> { 2 }, ((Log.SetReportStateParam)_provider.Args("SetReportState")[0]).ReportIds);
            Assert.Equal(new List<int> { 1 }, _provider.Args("DeleteReports")[0]);
        }

        [Fact]
        public void FirewallRuleSet_RoundTripsThroughItsFileAndOtherDataGivesNull()
        {
            var ruleSet = new FirewallRuleSet
            {
                Name = "office",
                Comment = "c",
                StealthModeActive = true,
                TenantId = 3,
                Rules = new List<FirewallRule>
                {
                    new FirewallRule { ID = 1, Name = "web", StartPort = "80", Protocol = Protocol.TCP, Access = Access.Permit, Direction = Direction.Both, StartTime = new DateTime(2024, 1, 2) }
                }
            };

            // SerializeFirewallRuleSet gives the file bytes, and DeserializeFirewallRuleSet must
            // read back a rule set equal to the original.
            var copy = _service.DeserializeFirewallRuleSet(_service.SerializeFirewallRuleSet(ruleSet));

            Assert.Equal(ruleSet, copy);
            // XML with another root element, or bytes that are not XML at all, give null and not
            // an exception.
            Assert.Null(_service.DeserializeFirewallRuleSet(Encoding.UTF8.GetBytes("<Other />")));
            Assert.Null(_service.DeserializeFirewallRuleSet(Encoding.UTF8.GetBytes("no xml")));
        }

        /// <summary>
        /// Always hands out the RequestManager built in the test constructor; registering does
        /// nothing.
        /// </summary>
        private sealed class Session : IAdminServiceSessionManager
        {
            private readonly RequestManager _db;

            internal Session(RequestManager db)
            {
                _db = db;
            }

            public RequestManager GetDb() => _db;
            public void Register(bool useTestLinks) { }
            public void Unregister() { }
        }

        /// <summary>
        /// Accepts the login and runs every call on a controller that records it and answers from
        /// Answers by operation name (a default value for the others).
        /// </summary>
        private sealed class FakeServiceProvider : IServiceProvider
        {
            /// <summary>
            /// Keyed by operation (method) name; each function gets the call's in-arguments and
            /// returns the value the proxy hands back.
            /// </summary>
            internal readonly Dictionary<string, Func<object[], object>> Answers = new Dictionary<string, Func<object[], object>>();
            /// <summary>
            /// Calls and _args run in parallel: entry i of _args holds the in-arguments of call i,
            /// and both are appended under the lock on Calls.
            /// </summary>
            internal readonly List<string> Calls = new List<string>();
            private readonly List<object[]> _args = new List<object[]>();

            /// <summary>
            /// Gives the arguments of the first call with that operation name; a name never called
            /// makes IndexOf return -1, and the indexer then throws.
            /// </summary>
            internal object[] Args(string operation)
            {
                lock (Calls)
                    return _args[Calls.IndexOf(operation)];
            }

            public bool Open(string server) => true;

            public void Close(bool forceAbort = false)
            {
            }

            public TResult Invoke<TService, TResult>(string token, Func<TService, TResult> action) => Invoke(token, action, false);

            public TResult Invoke<TService, TResult>(string token, Func<TService, TResult> action, bool isReAuth)
            {
                // A call made without a token is answered with a successful CheckLoginResult
                // carrying the token T, and the action never runs; the cast succeeds only when
                // TResult can hold a CheckLoginResult.
                if (token == null)
                    return (TResult)(object)new CheckLoginResult { Result = true, Token = "T" };

                return action((TService)new Controller(typeof(TService), this).GetTransparentProxy());
            }

            public void Invoke<TService>(string token, Action<TService> action)
            {
                Invoke<TService, object>(token, s => { action(s); return null; });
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

            private sealed class Controller : RealProxy
            {
                private readonly FakeServiceProvider _provider;

                internal Controller(Type type, FakeServiceProvider provider) : base(type)
                {
                    _provider = provider;
                }

                public override IMessage Invoke(IMessage msg)
                {
                    var call = (IMethodCallMessage)msg;
                    lock (_provider.Calls)
                    {
                        _provider.Calls.Add(call.MethodName);
                        _provider._args.Add(call.InArgs);
                    }

                    var returnType = ((MethodInfo)call.MethodBase).ReturnType;
                    // An answer from the table takes priority; otherwise value-type returns get a
                    // zeroed instance, and void or reference returns get null.
                    var result = _provider.Answers.TryGetValue(call.MethodName, out var answer)
                        ? answer(call.InArgs)
                        : returnType.IsValueType && returnType != typeof(void) ? Activator.CreateInstance(returnType) : null;
                    return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
                }
            }
        }
    }
}
