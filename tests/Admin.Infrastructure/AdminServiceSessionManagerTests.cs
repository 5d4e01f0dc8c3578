/*
 * Drives logins through AdminService.AddLogins and the real AdminServiceSessionManager, with
 * ServiceManager.CreateProvider replaced by a server that records every CheckLogin password. The
 * constructor swaps the static factory and Dispose puts the saved one back. The xUnit collection
 * keeps these tests from running alongside others that swap the same factory. The tests check that
 * a rejected password is not reused on retry, and that sending the same right credentials twice
 * reuses the session without a second CheckLogin.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Dalnolio.AntiVirus.Business.Admin.Database;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Models;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.LegacyAdminService;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using Xunit;
using IServiceProvider = Dalnolio.AntiVirus.Business.Admin.Database.IServiceProvider;

namespace Dalnolio.AntiVirus.Business.Tests.Infrastructure
{
    /// <summary>
    /// Logins as the console sends them (AdminService.AddLogins) through the console's session
    /// manager, against a server of the test's own that accepts only the password "right".
    /// </summary>
    [Collection(nameof(ServiceManager.CreateProvider))]
    public class AdminServiceSessionManagerTests : IDisposable
    {
        private const string Server = "mms.test";

        /// <summary>
        /// Read during field initialization, before the constructor body replaces the factory, so
        /// Dispose can restore it.
        /// </summary>
        private readonly Func<IServiceProvider> _createProvider = ServiceManager.CreateProvider;
        private readonly FakeServer _server = new FakeServer();
        private readonly AdminService _service;

        public AdminServiceSessionManagerTests()
        {
            ServiceManager.CreateProvider = () => _server;
            var settings = new AdminSettings();
            var sessions = new AdminServiceSessionManager(new Messenger(new FakeUISyncContext()), new AdminServiceSettings(settings), settings);
            _service = new AdminService(sessions, new Version(1, 0));
        }

        public void Dispose()
        {
            ServiceManager.CreateProvider = _createProvider;
        }

        /// <summary>
        /// Sends one login for the test server with the user admin and the given password, and
        /// returns the server settings that AddLogins gives back.
        /// </summary>
        private List<CommonServerSettings> Login(string password)
        {
            return _service.AddLogins(new AddLoginsParam
            {
                Logins = new List<LoginData> { new LoginData { Server = Server, Username = "admin", Password = password } }
            });
        }

        [Fact]
        public void RetryAfterAWrongPassword_LogsInWithTheNewOne()
        {
            // A rejected password comes out of AddLogins as an AggregateException or a subclass of
            // it; the retry must still reach the server with the new password.
            Assert.ThrowsAny<AggregateException>(() => Login("wrong"));
            var settings = Login("right");

            Assert.Equal(new[] { "wrong", "right" }, _server.Passwords);
            // Exactly one server entry comes back, and it reports itself connected.
            Assert.True(Assert.Single(settings).IsConnected);
        }

        [Fact]
        public void SameCredentialsAgain_KeepTheSession()
        {
            Login("right");
            Login("right");

            // Only one CheckLogin reached the server, so the second AddLogins used the session
            // opened by the first.
            Assert.Equal(new[] { "right" }, _server.Passwords);
        }

        /// <summary>
        /// Answers CheckLogin by the password, GetMmsInfo with an empty title and every other call
        /// with a default value.
        /// </summary>
        private sealed class FakeServer : IServiceProvider
        {
            /// <summary>
            /// Passwords of CheckLogin calls in arrival order; writes take a lock on the list.
            /// </summary>
            internal readonly List<string> Passwords = new List<string>();

            public bool Open(string server) => true;

            public void Close(bool forceAbort = false)
            {
            }

            public TResult Invoke<TService, TResult>(string token, Func<TService, TResult> action) => Invoke(token, action, false);

            /// <summary>
            /// Ignores the token and isReAuth and hands the action a transparent proxy for
            /// TService, so every service call lands in Controller.Invoke.
            /// </summary>
            public TResult Invoke<TService, TResult>(string token, Func<TService, TResult> action, bool isReAuth)
            {
                return action((TService)new Controller(typeof(TService), this).GetTransparentProxy());
            }

            public void Invoke<TService>(string token, Action<TService> action)
            {
                // Runs a void action through the result-returning overload, with null as its
                // result.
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
                private readonly FakeServer _server;

                internal Controller(Type type, FakeServer server) : base(type)
                {
                    _server = server;
                }

                /// <summary>
                /// Starts from the default for the method's return type (a zeroed instance for
                /// value types, null for void and reference types) and replaces it only for
                /// CheckLogin and GetMmsInfo.
                /// </summary>
                public override IMessage Invoke(IMessage msg)
                {
                    var call = (IMethodCallMessage)msg;
                    var returnType = ((MethodInfo)call.MethodBase).ReturnType;
                    object result = returnType.IsValueType && returnType != typeof(void) ? Activator.CreateInstance(returnType) : null;
                    if (call.MethodName == "CheckLogin")
                    {
                        // CheckLogin's first argument carries the password; "right" gets a
                        // successful result with a token, and anything else gets a failure
                        // carrying the Login error code.
                        var password = ((CheckLoginParam)call.InArgs[0]).Password;
                        lock (_server.Passwords)
                            _server.Passwords.Add(password);
                        result = password == "right"
                            ? new CheckLoginResult { Result = true, Token = "T" }
                            : new CheckLoginResult { Result = false, ErrorCode = (int)MmsRequestError.Login };
                    }
                    else if (call.MethodName == "GetMmsInfo")
                    {
                        result = new GetMmsInfoResult { AdminTitle = string.Empty };
                    }

                    // ReturnMessage with no out arguments hands the result back to whoever called
                    // the proxy.
                    return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
                }
            }
        }
    }
}
