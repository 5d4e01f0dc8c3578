/*
 * Tests how ServiceManager.Execute logs in and handles failures, using FakeServiceProvider. One
 * login per server is reused across calls. A missing reply or a refused login raises an
 * MmsException with the matching error. A failed login without an error code still uses the
 * returned token, and a server that won't open gives ConnectionFailed. A FaultException leads to a
 * new login and a repeated call. The constructor installs the fake factory, collects ErrorHandler
 * reports and registers one login, and Dispose restores the saved factory.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Dalnolio.AntiVirus.Business.Admin.Database;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.LegacyAdminService;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Login;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Controllers;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using Xunit;
using IServiceProvider = Dalnolio.AntiVirus.Business.Admin.Database.IServiceProvider;

namespace Dalnolio.AntiVirus.Business.Tests.Database
{
    /// <summary>
    /// ServiceManager against a provider of the test's own, so no network is involved.
    /// </summary>
    [Collection(nameof(ServiceManager.CreateProvider))]
    public class ServiceManagerTests : IDisposable
    {
        private const string Server = "mms.test";

        /// <summary>
        /// Field initializers run before the constructor, so this saves the factory that was in
        /// place before the swap.
        /// </summary>
        private readonly Func<IServiceProvider> _createProvider = ServiceManager.CreateProvider;
        private readonly FakeServiceProvider _provider = new FakeServiceProvider();
        private readonly ServiceManager _manager = new ServiceManager();
        /// <summary>
        /// Collects every ErrorHandler report, so tests can tell whether a failure was reported as
        /// well as thrown.
        /// </summary>
        private readonly List<ServiceManager.ErrorEventHandlerArgs> _errors = new List<ServiceManager.ErrorEventHandlerArgs>();

        public ServiceManagerTests()
        {
            ServiceManager.CreateProvider = () => _provider;
            _manager.ErrorHandler += (sender, e) => _errors.Add(e);
            _manager.AddLogins(new[] { new LoginData { Server = Server, Username = "admin", Password = "secret" } });
        }

        public void Dispose()
        {
            ServiceManager.CreateProvider = _createProvider;
        }

        private int Call()
        {
            // The action ignores the service and returns 42, so getting 42 shows the call passed
            // the login.
            return _manager.Execute<IDashboardWcfController, int>(Server, s => 42).Value;
        }

        [Fact]
        public void Call_LogsInOnceAndSendsTheToken()
        {
            _provider.Login = new CheckLoginResult { Result = true, Token = "T1", Rights = (int)LoginRights.ReadOnly };

            Assert.Equal(42, Call());
            Assert.Equal(42, Call());

            // Two calls but one login: the second call reuses the token from the first.
            Assert.Single(_provider.ReAuths);
            Assert.Equal(new[] { "T1", "T1" }, _provider.Tokens);
            // ReadOnly login rights map to read access.
            Assert.Equal(TabLogin.Access.Read, _manager.GetAccess(Server));
            Assert.Empty(_errors);
        }

        [Fact]
        public void NoLoginReply_GivesConnectionFailed()
        {
            // A null Login makes the fake answer the login with no reply.
            _provider.Login = null;

            var ex = Assert.Throws<MmsException>(() => Call());

            Assert.Equal(MmsRequestError.ConnectionFailed, ex.MmsRequestErrorDto.Error);
            Assert.Equal(Server, ex.Server);
            // The failure is both thrown and reported once through ErrorHandler.
            Assert.Equal(MmsRequestError.ConnectionFailed, Assert.Single(_errors).Error);
            // No token sent means no controller call was made after the failed login.
            Assert.Empty(_provider.Tokens);
        }

        [Fact]
        public void RefusedLogin_GivesAccessDenied()
        {
            _provider.Login = new CheckLoginResult { Result = false, ErrorCode = (int)MmsRequestError.AccessDenied };

            var ex = Assert.Throws<MmsException>(() => Call());

            Assert.Equal(MmsRequestError.AccessDenied, ex.MmsRequestErrorDto.Error);
            Assert.Empty(_provider.Tokens);
        }

        [Fact]
        public void FailedLoginWithoutErrorCode_KeepsTheToken()
        {
            // Result is false but no ErrorCode is given, so the call goes ahead with the returned
            // token.
            _provider.Login = new CheckLoginResult { Result = false, ErrorCode = null, Token = "T2" };

            Assert.Equal(42, Call());

            Assert.Equal(new[] { "T2" }, _provider.Tokens);
            Assert.Empty(_errors);
        }

        [Fact]
        public void ServerThatDoesNotOpen_GivesConnectionFailed()
        {
            _provider.Opens = false;

            // With these two flags a server that won't open yields the default value 0 and reports
            // nothing; the plain call below throws instead.
            var result = _manager.Execute<IDashboardWcfController, int>(Server, s => 42, true, false);

            Assert.Equal(0, result.Value);
            Assert.Empty(_errors);
            Assert.Equal(MmsRequestError.ConnectionFailed,
                Assert.Throws<MmsException>(() => Call()).MmsRequestErrorDto.Error);
        }

        [Fact]
        public void RejectedToken_LogsInAgainAndRepeatsTheCall()
        {
            _provider.Login = new CheckLoginResult { Result = true, Token = "T1" };
            // One queued fault makes the first controller call fail once.
            _provider.Faults.Enqueue(new FaultException(new FaultReason("expired"), new FaultCode("token")));

            Assert.Equal(42, Call());

            // The first login has isReAuth false and the login after the fault has true. Two
            // tokens are sent: one for the failed attempt and one for the repeat.
            Assert.Equal(new[] { false, true }, _provider.ReAuths);
            Assert.Equal(2, _provider.Tokens.Count);
            Assert.Empty(_errors);
        }

        /// <summary>
        /// Answers the login with Login (null for no reply) and runs every other call, after
        /// throwing the queued faults.
        /// </summary>
        private sealed class FakeServiceProvider : IServiceProvider
        {
            internal bool Opens = true;
            internal CheckLoginResult Login;
            /// <summary>
            /// Each controller call throws the next queued exception until the queue is empty.
            /// </summary>
            internal readonly Queue<Exception> Faults = new Queue<Exception>();
            internal readonly List<bool> ReAuths = new List<bool>();
            internal readonly List<string> Tokens = new List<string>();

            public bool Open(string server)
            {
                return Opens;
            }

            public void Close(bool forceAbort = false)
            {
            }

            public TResult Invoke<TService, TResult>(string token, Func<TService, TResult> action)
            {
                return Invoke(token, action, false);
            }

            public TResult Invoke<TService, TResult>(string token, Func<TService, TResult> action, bool isReAuth)
            {
                // Login calls are recognized by their service type: isReAuth is recorded and Login
                // is returned without running the action.
                if (typeof(TService) == typeof(IMmsServiceAdminWcfController))
                {
                    ReAuths.Add(isReAuth);
                    return (TResult)(object)Login;
                }

                // The token is recorded before any fault is thrown, so a failed attempt still
                // counts.
                Tokens.Add(token);
                if (Faults.Count > 0)
                    throw Faults.Dequeue();

                // The action gets default(TService), which is null for an interface; the tests'
                // actions never use the service.
                return action(default(TService));
            }

            public void Invoke<TService>(string token, Action<TService> action)
            {
                // Void calls take the same path, so tokens and faults apply to them too.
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
        }
    }
}
