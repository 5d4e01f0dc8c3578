/*
 * Keeps one login entry per admin server and runs WCF calls against those servers over shared
 * connections with cached session tokens. AddLogins registers credentials keyed by server name,
 * and each Execute overload looks up or creates a ServiceItem. Worker then gets that item's
 * provider through GetOrCreate, logs in once through CheckLogin to get a token and rights, and
 * invokes the caller's delegate. Worker turns exceptions into an MmsRequestError, retries once
 * with a fresh provider and a forced re-login for token faults and communication failures, and
 * closes the provider after any error. A per-server flag, set after successful calls, decides
 * whether later message-security failures are reported as an outdated product version, and the
 * batch overloads run one task per item in parallel and wait for all of them.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Security;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.LegacyAdminService;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Login;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Controllers;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabLogin;

namespace Dalnolio.AntiVirus.Business.Admin.Database
{
    public sealed partial class ServiceManager
    {
        /// <summary>
        /// Event data for a failed request: the server it went to, the mapped error code, and an
        /// optional session id that defaults to null.
        /// </summary>
        public sealed class ErrorEventHandlerArgs : EventArgs
        {
            public ErrorEventHandlerArgs(string server,
                MmsRequestError error, string sessionId = null)
            {
                Server = server;
                Error = error;

                SessionId = sessionId;
            }
            public string Server { get; }
            public MmsRequestError Error { get; }

            public string SessionId { get; }
        }

        public delegate void ErrorEventHandler(object sender, ErrorEventHandlerArgs e);

        /// <summary>
        /// Login state for one server: the credentials and auth mode, one shared service provider
        /// guarded by _providerLock, and the token and rights from the last authorization.
        /// Disposing it wipes the credentials and closes the provider.
        /// </summary>
        private sealed class ServiceItem : IDisposable
        {
            private readonly LoginAuthMode _mode;
            private readonly object _providerLock = new object();

            internal readonly string Server;

            /// <summary>
            /// Username and password joined by a newline and held as a SecureString; Authorize
            /// splits them back at that newline. Null once the item is disposed.
            /// </summary>
            private System.Security.SecureString _login;

            private IServiceProvider _provider;
            private string _token;
            /// <summary>
            /// Starts as None and is overwritten by every authorization attempt, so it stays None
            /// until CheckLogin succeeds; GetAccess reads it.
            /// </summary>
            internal LoginRights Rights = LoginRights.None;

            internal ServiceItem(LoginData login)
            {
                Server = login.Server;
                _mode = login.AuthMode;
                _login = (login.Username + '\n' + login.Password).ToSecureString();
            }

            /// <summary>
            /// True only while the item is undisposed and both the auth mode and the decoded
            /// username and password match; AddLogins relies on this to keep an existing session
            /// when identical credentials are added again.
            /// </summary>
            internal bool Holds(LoginData login)
            {
                return _login != null && _mode == login.AuthMode && _login.Convert() == login.Username + '\n' + login.Password;
            }

            public void Dispose()
            {
                // The credentials are wiped before the provider is closed, so Holds returns false
                // for a disposed item.
                if (_login != null)
                {
                    _login.Dispose();
                    _login = null;
                }

                Close();
            }

            /// <summary>
            /// Sends the stored credentials to CheckLogin over the given provider and returns the
            /// session token and rights. A null reply becomes ConnectionFailed; a reply with Result
            /// false throws its error code, unless that code maps to NoError, in which case the
            /// token and rights from the reply are used as on success.
            /// </summary>
            private void Authorize(IServiceProvider provider,
                bool isMasterAdmin, out string token,
                out LoginRights rights, bool reAuth)
            {
                // The out parameters are cleared before anything can throw. GetOrCreateToken
                // passes its own fields here, so a failed login leaves _token null and Rights
                // None, and the next call authorizes again.
                token = null;
                rights = LoginRights.None;

                // Example: credentials "user" and "pw" were stored as "user\npw" and split back
                // into ["user", "pw"].
                var split = _login.Convert().Split('\n');
                var param = new CheckLoginParam()
                {
                    UserName = split[0],
                    Password = split[1],
                    WinAuth = _mode == LoginAuthMode.Windows,
                    IsMasterAdmin = isMasterAdmin,
                };

                // reAuth is passed through to Invoke unchanged, and no token is sent with this
                // call.
                var result = provider.Invoke<IMmsServiceAdminWcfController,
                    CheckLoginResult>(null, s => s.CheckLogin(param), reAuth);

                if (result == null)
                {
                    throw new MmsRequestException(
                        MmsRequestError.ConnectionFailed,
                        Server);
                }
                else if (!result.Result)
                {
                    // A missing ErrorCode is treated as 0 before the cast.
                    var error = (MmsRequestError) (result.ErrorCode ?? 0);
                    if (error != MmsRequestError.NoError)
                    {
                        if (error == MmsRequestError.AccessDenied)
                        {
                            throw new MmsRequestException(
                                MmsRequestError.AccessDenied,
                                Server);
                        }
                        else
                        {
                            throw new MmsRequestException(
                                (MmsRequestError) result.ErrorCode.Value,
                                Server);
                        }
                    }
                }

                token = result.Token;
                rights = (LoginRights) result.Rights;
            }

            /// <summary>
            /// Returns the shared provider for this server, opening one on first use. With
            /// forceCreate the current provider is detached and flagged through
            /// ProviderShouldBeClosedAsSoonAsPossible before a new one is opened; callers that
            /// already hold it keep their reference. Worker disposes each returned provider through
            /// using.
            /// </summary>
            internal IServiceProvider GetOrCreate(bool forceCreate = false)
            {
                lock (_providerLock)
                {
                    if (forceCreate && _provider != null)
                    {
                        var provider = _provider;
                        _provider = null;
                        provider.ProviderShouldBeClosedAsSoonAsPossible();
                    }

                    if (_provider != null)
                    {
                        // An existing provider has its reference counter incremented before it is
                        // handed out again.
                        _provider.IncrementRefCounter();
                        return _provider;
                    }

                    IServiceProvider newProvider = CreateProvider();
                    // If Open fails nothing is stored, so the next call tries again with a new
                    // provider.
                    if (!newProvider.Open(Server))
                    {
                        throw new MmsRequestException(
                            MmsRequestError.ConnectionFailed,
                            Server);
                    }

                    _provider = newProvider;
                    return _provider;
                }
            }

            /// <summary>
            /// Authorizes only when forced or when no token is cached; otherwise the cached token
            /// is reused across calls and across providers. The same call refreshes Rights, and a
            /// change of IsMasterAdmin takes effect only at the next authorization.
            /// </summary>
            internal string GetOrCreateToken(IServiceProvider provider,
                bool isMasterAdmin, bool force)
            {
                if (force || string.IsNullOrEmpty(_token))
                {
                    Authorize(provider, isMasterAdmin, out _token, out Rights, force);
                }

                return _token;
            }

            /// <summary>
            /// Detaches the provider under the lock before closing it, so a later GetOrCreate opens
            /// a new one instead of returning the closed one. The cached token is kept, and the
            /// next call reuses it over the new provider.
            /// </summary>
            public void Close()
            {
                lock (_providerLock)
                {
                    if (_provider != null)
                    {
                        var provider = _provider;
                        _provider = null;
                        provider.Close(false);
                    }
                }
            }
        }

        private readonly string _sessionId;

        /// <summary>
        /// Login entries keyed by server name, ignoring case, so "Srv1" and "SRV1" share one entry.
        /// The batch Execute overloads read this from several tasks at once.
        /// </summary>
        private readonly IDictionary<string, ServiceItem>
            _server = new ConcurrentDictionary<string, ServiceItem>(
                StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Servers that have had at least one successful call through Worker. Entries are only set
        /// to true here and are not removed by RemoveLogin or Close. This is a plain Dictionary, so
        /// every access locks on it.
        /// </summary>
        private readonly Dictionary<string, bool> _treatSecExAsNotSupportedEx
            = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);

        internal ServiceManager(string sessionId = null)
        {
            _sessionId = sessionId;
        }

        /// <summary>
        /// Passed to every authorization made by Worker and GetToken.
        /// </summary>
        public bool IsMasterAdmin { get; set; }

        public event ErrorEventHandler ErrorHandler;

        /// <summary>
        /// Maps the rights from the server's last authorization to an access level: Readable gives
        /// ReadOnly, and Modifiable or Full give Modify. An unknown server or a login that has not
        /// yet been authorized gives None.
        /// </summary>
        internal Access GetAccess(string server)
        {
            ServiceItem item;
            if (_server.TryGetValue(server, out item))
            {
                switch (item.Rights)
                {
                    case LoginRights.None:
                        return Access.None;
                    case LoginRights.Readable:
                        return Access.ReadOnly;
                    case LoginRights.Modifiable:
                    case LoginRights.Full:
                        return Access.Modify;
                }
            }

            return Access.None;
        }

        internal void AddLogins(IEnumerable<LoginData> logins)
        {
            foreach (var login in logins)
            {
                // Entries without a server are skipped. New credentials for a server replace the
                // stored ones; the same credentials keep its login and session.
                if ((login.Server != null) && _server.TryGetValue(login.Server, out var item) && !item.Holds(login))
                {
                    RemoveLogin(login.Server);
                }
                if ((login.Server != null) && (!_server.ContainsKey(login.Server)))
                {
                    // The new item holds only credentials; no connection or login happens until
                    // the first Execute or GetToken for this server.
                    _server.Add(login.Server, new ServiceItem(login));
                }
            }
        }

        /// <summary>
        /// Disposing before removal wipes the credentials and closes the provider. An unknown
        /// server name is ignored.
        /// </summary>
        public void RemoveLogin(string server)
        {
            if (_server.ContainsKey(server))
            {
                _server[server].Dispose();
                _server.Remove(server);
            }
        }

        /// <summary>
        /// Disposes every login entry and empties the map; the success flags in
        /// _treatSecExAsNotSupportedEx stay.
        /// </summary>
        internal void Close()
        {
            foreach (var item in _server.Values)
            {
                item.Dispose();
            }

            _server.Clear();
        }

        /// <summary>
        /// Runs a void call against one server and returns any failure in the DTO instead of
        /// throwing. The catch order matters: MessageSecurityException, ActionNotSupportedException
        /// and FaultException all derive from CommunicationException, so moving that handler higher
        /// would swallow them.
        /// </summary>
        private MmsRequestErrorDto Worker<TService>(ServiceItem item,
            Action<TService> action, bool useToken)
        {
            var result = new MmsRequestErrorDto() {Error = MmsRequestError.NoError};
            try
            {
                using (var controller = item.GetOrCreate())
                {
                    // Without useToken the call is made with a null token, and no login is
                    // attempted.
                    var token = useToken
                        ? item.GetOrCreateToken(controller, IsMasterAdmin, false)
                        : null;
                    controller.Invoke(token, action);
                    return result;
                }
            }
            catch (MmsRequestException ex)
            {
                result.Exception = ex;
                result.Error = ex.Error;
            }
            catch (MessageSecurityException ex)
            {
                result.Exception = ex;
                result.Error = HandleMessageSecurityException(item, ex);
            }
            catch (ActionNotSupportedException ex)
            {
                result.Exception = ex;
                result.Error = HandleActionNotSupportedException(ex);
            }
            catch (FaultException ex)
            {
                result.Exception = ex;
                try
                {
                    // When a fault's code name matches "token", the provider is replaced, the
                    // login is forced once, and the action is repeated. If the retry succeeds,
                    // Error stays NoError while Exception still holds the first fault.
                    if (useToken &&
                        ((ex.Code != null) &&
                         ex.Code.Name.EqualsI("token")))
                    {
                        // try to re-login
                        using (var controller = item.GetOrCreate(true))
                        {
                            var token = item.GetOrCreateToken(controller,
                                IsMasterAdmin, true);
                            controller.Invoke(token, action);
                            return result;
                        }
                    }
                    else
                    {
                        // Any other fault, and any fault on a call without a token, is reported as
                        // RequestFailed with no retry.
                        result.Error = MmsRequestError.RequestFailed;
                    }
                }
                catch
                {
                    // A failure during the retry, including a failed re-login, ends as
                    // CommunicationException.
                    result.Error = MmsRequestError.CommunicationException;
                }
            }
            catch (CommunicationException ex)
            {
                result.Exception = ex;
                try
                {
                    // Other communication failures get the same single retry with a fresh provider
                    // and a forced login, but only for token-based calls.
                    if (useToken)
                    {
                        using (var controller = item.GetOrCreate(true))
                        {
                            var token = item.GetOrCreateToken(controller,
                                IsMasterAdmin, true);
                            controller.Invoke(token, action);
                            return result;
                        }
                    }
                    else
                    {
                        result.Error = MmsRequestError.CommunicationException;
                    }
                }
                catch
                {
                    result.Error = MmsRequestError.CommunicationException;
                }
            }
            catch (Exception ex)
            {
                result.Exception = ex;
                result.Error = MmsRequestError.CommunicationException;
            }
            finally
            {
                // Success marks the server in _treatSecExAsNotSupportedEx, which changes how later
                // MessageSecurityExceptions are reported. Any error closes the item's provider, so
                // the next call opens a new one.
                if (result.Error == MmsRequestError.NoError)
                {
                    lock (_treatSecExAsNotSupportedEx)
                    {
                        _treatSecExAsNotSupportedEx[item.Server] = true;
                    }
                }
                else
                {
                    item.Close(); // close provider if error happened...
                }
            }

            return result;
        }

        /// <summary>
        /// Every ActionNotSupportedException is reported as OutdatedProductVersion; the exception
        /// itself is not inspected.
        /// </summary>
        private MmsRequestError HandleActionNotSupportedException(
            ActionNotSupportedException ex)
        {
            return MmsRequestError.OutdatedProductVersion;
        }

        /// <summary>
        /// Same flow as the void Worker, but the action's return value is written to result, which
        /// keeps default(TResult) when every attempt fails. The CommunicationException branch
        /// returns from inside its catch, and the finally block still runs before that return
        /// completes.
        /// </summary>
        private MmsRequestErrorDto Worker<TService, TResult>(
            ServiceItem item, Func<TService, TResult> action, out TResult result,
            bool useToken)
        {
            result = default(TResult);
            var error = new MmsRequestErrorDto() {Error = MmsRequestError.NoError};

            try
            {
                using (var controller = item.GetOrCreate())
                {
                    var token = useToken
                        ? item.GetOrCreateToken(controller, IsMasterAdmin, false)
                        : null;
                    result = controller.Invoke(token, action);
                    return error;
                }
            }
            catch (MmsRequestException ex)
            {
                error.Exception = ex;
                error.Error = ex.Error;
            }
            catch (MessageSecurityException ex)
            {
                error.Exception = ex;
                error.Error = HandleMessageSecurityException(item, ex);
            }
            catch (ActionNotSupportedException ex)
            {
                error.Exception = ex;
                error.Error = HandleActionNotSupportedException(ex);
            }
            catch (FaultException ex)
            {
                error.Exception = ex;
                try
                {
                    if (useToken &&
                        ((ex.Code != null) &&
                         ex.Code.Name.EqualsI("token")))
                    {
                        // try to re-login
                        using (var controller = item.GetOrCreate(true))
                        {
                            var token = item.GetOrCreateToken(controller,
                                IsMasterAdmin, true);
                            result = controller.Invoke(token, action);
                            return error;
                        }
                    }
                    else
                    {
                        error.Error = MmsRequestError.RequestFailed;
                    }
                }
                catch
                {
                    error.Error = MmsRequestError.CommunicationException;
                }
            }
            catch (CommunicationException ex)
            {
                error.Exception = ex;
                try
                {
                    // try to re-login
                    if (useToken)
                    {
                        using (var controller = item.GetOrCreate(true))
                        {
                            var token = item.GetOrCreateToken(controller,
                                IsMasterAdmin, true);
                            result = controller.Invoke(token, action);
                            return error;
                        }
                    }
                    else
                    {
                        error.Error = MmsRequestError.CommunicationException;
                        return error;
                    }
                }
                catch
                {
                    error.Error = MmsRequestError.CommunicationException;
                    return error;
                }
            }
            catch (Exception ex)
            {
                error.Exception = ex;
                error.Error = MmsRequestError.CommunicationException;
            }
            finally
            {
                if (error.Error == MmsRequestError.NoError)
                {
                    lock (_treatSecExAsNotSupportedEx)
                    {
                        _treatSecExAsNotSupportedEx[item.Server] = true;
                    }
                }
                else
                {
                    item.Close();
                }
            }
            return error;
        }

        /// <summary>
        /// Example: if the first call to a server fails with a security error, the result is
        /// CommunicationException; once that server has had a successful call, the same error gives
        /// OutdatedProductVersion.
        /// </summary>
        private MmsRequestError HandleMessageSecurityException(
            ServiceItem item,
            MessageSecurityException ex)
        {
            lock (_treatSecExAsNotSupportedEx)
            {
                return (_treatSecExAsNotSupportedEx.ContainsKey(item.Server) &&
                        _treatSecExAsNotSupportedEx[item.Server])
                    ? MmsRequestError.OutdatedProductVersion
                    : MmsRequestError.CommunicationException;
            }
        }

        /// <summary>
        /// With useToken false, a throwaway item holding only the server name is used and then
        /// disposed, so the registered login and its provider are left alone. With useToken true,
        /// an unregistered server returns the empty result without any call.
        /// HandleErrorIfResultFailed runs only when throwError is set.
        /// </summary>
        internal TaskResult<TResult> Execute<TService, TResult>(string server,
            Func<TService, TResult> action, bool useToken = true,
            bool throwError = true)
        {
            var result = new TaskResult<TResult>(server);
            ServiceItem item;
            if (!useToken)
                item = new ServiceItem(new LoginData() {Server = server});
            else if (!_server.TryGetValue(server, out item))
                return result;

            // result.Value is passed as out, so Worker fills the TaskResult directly.
            var error = Worker(item, action, out result.Value, useToken);
            if (!useToken)
                item.Dispose();
            if (throwError)
                HandleErrorIfResultFailed(result, error);

            return result;
        }

        /// <summary>
        /// Returns the cached token for a registered server, logging in first if none is cached, or
        /// an empty string for an unknown server. A failed connection or login throws
        /// MmsRequestException instead of returning.
        /// </summary>
        internal string GetToken(string server)
        {
            ServiceItem item;
            if (!_server.TryGetValue(server, out item))
                return string.Empty;

            var controller = item.GetOrCreate();

            return item.GetOrCreateToken(controller, IsMasterAdmin, false);
        }

        /// <summary>
        /// Void counterpart of the single-server Execute. It needs a registered login, so an
        /// unknown server returns the empty result even when useToken is false.
        /// </summary>
        internal TaskResult Execute<TService>(string server,
            Action<TService> action, bool useToken = true, bool throwError = true)
        {
            var result = new TaskResult(server);
            ServiceItem item;
            if (!_server.TryGetValue(server, out item))
                return result;

            var error = Worker(item, action, useToken);
            if (throwError)
                HandleErrorIfResultFailed(result, error);

            return result;
        }

        /// <summary>
        /// Runs one Execute per item in parallel, with useToken and throwError both true, waits for
        /// all, and returns the results in item order. Nothing runs when no login is registered or
        /// the list is empty. Task.WaitAll rethrows as AggregateException if any task threw.
        /// </summary>
        internal List<TaskResult> Execute<TService>(IList<TaskParam<TService>> items)
        {
            var result = new List<TaskResult>();
            if (_server.Count < 1 || items.Count < 1)
                return result;

            var tasks = new System.Threading.Tasks.Task<TaskResult>[items.Count];
            for (var i = 0; i < items.Count; i++)
            {
                // Copied into locals so each lambda captures its own server and action rather than
                // the shared loop index.
                var server = items[i].Server;
                var action = items[i].Action;
                tasks[i] = System.Threading.Tasks.Task.Run(
                    () => Execute(server, action, true, true));
            }

            System.Threading.Tasks.Task.WaitAll(tasks);

            result.AddRange(tasks.Select(item => item.Result));

            return result;
        }

        /// <summary>
        /// Overload for the admin controller contract. An empty server name returns the empty
        /// result, and a server without a registered login is served by a temporary item that is
        /// disposed after the call.
        /// </summary>
        internal TaskResult<TResult> Execute<TResult>(string server,
            Func<IMmsServiceAdminWcfController, TResult> action,
            bool useToken = true, bool throwError = true)
        {
            var result = new TaskResult<TResult>(server);

            if (string.IsNullOrEmpty(server))
                return result;

            ServiceItem item;
            var isTemporary = !_server.TryGetValue(server, out item);
            if (isTemporary)
                item = new ServiceItem(new LoginData() {Server = server});
            var error = Worker(item, action, out result.Value, useToken);
            if (isTemporary)
                item.Dispose();

            // legacy has a value only when the returned value is a QueryResult. In that case its
            // Error field overrides the worker's error: 2 becomes NoLicense, 1 becomes
            // LicenseNoLongerValid, and any other value leaves the error unchanged.
            var legacy = result.Value as QueryResult?;
            if (legacy.HasValue)
            {
                if (legacy.Value.Error == 2)
                {
                    error.Error = MmsRequestError.NoLicense;
                }
                else if (legacy.Value.Error == 1)
                {
                    error.Error = MmsRequestError.LicenseNoLongerValid;
                }
            }

            if (throwError)
                HandleErrorIfResultFailed(result, error);

            return result;
        }

        /// <summary>
        /// Parallel batch for the admin controller overload. Results whose Value is null or whose
        /// Server is empty are dropped, so the returned list can be shorter than items, and
        /// positions no longer line up with them.
        /// </summary>
        internal List<TaskResult<TResult>> Execute<TResult>(
            IList<LegacyTaskParam<TResult>> items)
        {
            var result = new List<TaskResult<TResult>>();
            if (_server.Count < 1 || items.Count < 1)
                return result;

            var tasks = new System.Threading.Tasks.Task<TaskResult<TResult>>[
                items.Count];
            for (var i = 0; i < items.Count; i++)
            {
                var server = items[i].Server;
                var action = items[i].Action;
                tasks[i] = System.Threading.Tasks.Task.Run(
                    () => Execute(server, action, true, true));
            }

            System.Threading.Tasks.Task.WaitAll(tasks);

            result.AddRange(tasks.Where(IsValid).Select(item => item.Result));

            return result;
        }

        /// <summary>
        /// Keeps a task's result only if the task did not fault, returned a non-null Value, and
        /// carries a server name.
        /// </summary>
        private static bool IsValid<TResult>(
            System.Threading.Tasks.Task<TaskResult<TResult>> t)
        {
            return !t.IsFaulted && (t.Result.Value != null) && !string.IsNullOrEmpty(t.Result.Server);
        }

        /// <summary>
        /// Same parallel pattern and IsValid filtering, for calls on any service contract.
        /// </summary>
        internal List<TaskResult<TResult>> Execute<TService, TResult>(
            IList<TaskParam<TService, TResult>> items)
        {
            var result = new List<TaskResult<TResult>>();
            if (_server.Count < 1 || items.Count < 1)
                return result;

            var tasks = new System.Threading.Tasks.Task<TaskResult<TResult>>[items.Count];
            for (var i = 0; i < items.Count; i++)
            {
                var server = items[i].Server;
                var action = items[i].Action;
                tasks[i] = System.Threading.Tasks.Task.Run(
                    () => Execute(server, action, true, true));
            }

            System.Threading.Tasks.Task.WaitAll(tasks);

            result.AddRange(tasks.Where(IsValid).Select(item => item.Result));

            return result;
        }

        /// <summary>
        /// True only when throwing is requested and the error is neither NoError nor
        /// OutdatedProductVersion, so an outdated server version does not count as an error to
        /// throw here.
        /// </summary>
        private bool IsErrorAndShouldThrow(bool throwError, MmsRequestError error)
        {
            return throwError
                   && error != MmsRequestError.NoError
                    && error != MmsRequestError.OutdatedProductVersion;
        }
    }
}
