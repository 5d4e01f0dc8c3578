/*
 * Runs admin-service calls and sequences of tasks, and tracks each running operation by a Guid
 * mapped to its CancellationTokenSource so that callers can cancel it later. CreateTask adds the
 * entry and TryRemoveTask removes it. Whichever path removes it first (completion, Cancel or the
 * token's own callback) is the only one that goes on to publish errors or run the caller's
 * completion action. The service overloads turn Begin/End delegate pairs into Tasks with FromAsync
 * on the one channel built in the constructor, and handle results on the UI scheduler. Connection
 * failures reach the rest of the program as an AdminServiceEvent through the messenger, not as
 * exceptions.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using Dalnolio.AntiVirus.Business.Admin.Database;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;


namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services
{
    [Export(typeof(IAdminServiceProvider))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class AdminServiceProvider : IAdminServiceProvider
    {
        private readonly IUISyncContext _uiSync;
        private readonly IMessenger _messenger;
        /// <summary>
        /// Running operations keyed by id; a key is present only until its operation completes or
        /// is canceled. A concurrent dictionary is used because removals come from pool threads, UI
        /// continuations and token callbacks.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, CancellationTokenSource> _tasks = new ConcurrentDictionary<Guid, CancellationTokenSource>();
        private IAdminServiceAsync _channel;

        [ImportingConstructor]
        public AdminServiceProvider(IUISyncContext uiSync,
                                    IAdminServiceSessionManager sessionManager,
                                    IMessenger messenger,
                                    IAdminSettings settings)
        {
            _uiSync = uiSync;
            _messenger = messenger;

            // The channel is built once here, and GetChannel hands the same instance to every
            // request.
            _channel = new AdminServiceAsync(new AdminService(sessionManager, settings.ProductVersion));
        }

        #region Task management
        /// <summary>
        /// Registers a fresh source under a new Guid. The registered callback means a cancellation
        /// from any source also drops the entry. When Cancel itself triggers that callback, the key
        /// is already gone, so the callback does nothing more.
        /// </summary>
        private CancellationToken CreateTask(out Guid taskId)
        {
            var guid = Guid.NewGuid();

            var source = new CancellationTokenSource();
            _tasks[guid] = source;

            var token = source.Token;
            token.Register(() => TryRemoveTask(guid, true));

            taskId = guid;
            return token;
        }

        /// <summary>
        /// Returns true only to the caller that actually removed the entry, and HandleResult and
        /// CancelConnection depend on this. Guid.Empty is never stored, so passing it cancels
        /// nothing.
        /// </summary>
        private bool TryRemoveTask(Guid taskId, bool cancel = false)
        {
            if (taskId == Guid.Empty)
                return false;

            CancellationTokenSource source;
            if (!_tasks.TryRemove(taskId, out source))
                return false;

            // Cancel runs inside the using block, so registered callbacks fire before the source
            // is disposed.
            using (source)
            {
                if (cancel)
                    source.Cancel();
            }

            return true;
        }

        private IAdminServiceAsync GetChannel()
        {
            return _channel;
        }
        #endregion

        #region Task manipulation
        /// <summary>
        /// Unknown or finished ids are ignored. Once canceled, the operation's completion action is
        /// not run, because HandleResult finds the id already removed.
        /// </summary>
        public void Cancel(Guid taskId)
        {
            TryRemoveTask(taskId, true);
        }

        #region InvokeAsync(IEnumerable<Task>, action)
        /// <summary>
        /// Pulls tasks from the sequence one at a time and starts on the next only after the
        /// previous one finishes, so an iterator can build each task from earlier results. The
        /// returned task completes when the sequence runs out. It is set canceled, not faulted, if
        /// a step faults or is canceled or if the token is canceled. action runs at most once, at
        /// the end, through HandleResult.
        /// </summary>
        public Task InvokeAsync(IEnumerable<Task> tasks, ref Guid taskId, Action action)
        {
            var token = CreateTask(out taskId);
            // A ref parameter can't be captured by a lambda, so the id is copied into a local.
            var guid = taskId;

            var enumerator = tasks.GetEnumerator();
            var tcs = new TaskCompletionSource<bool>();

            // Set to null first so that the lambda can refer to itself when scheduling the
            // continuation.
            Action<Task> moveNext = null;

            moveNext = t =>
            {
                // t is null only on the first call; after that it is the task that just finished.
                if (t != null)
                {
                    // A failed step ends the whole run. A fault makes HandleResult publish a
                    // connection error; a cancel publishes nothing.
                    if (t.IsFaulted || t.IsCanceled)
                    {
                        enumerator.Dispose();
                        HandleResult(t, guid, action);
                        tcs.TrySetCanceled();

                        return;
                    }
                }

                if (token.IsCancellationRequested)
                {
                    enumerator.Dispose();
                    HandleResult(t, guid, action);
                    tcs.TrySetCanceled();

                    return;
                }

                // MoveNext runs the iterator body up to its next yield, which may take time, so
                // the token is checked again afterwards.
                if (enumerator.MoveNext())
                {
                    if (token.IsCancellationRequested)
                    {
                        enumerator.Dispose();
                        HandleResult(t, guid, action);
                        tcs.TrySetCanceled();

                        return;
                    }

                    var task = enumerator.Current;

                    if (task != null)
                    {
                        // A task that has already failed when it is yielded ends the run at once,
                        // without a continuation.
                        if (task.IsFaulted || task.IsCanceled)
                        {
                            enumerator.Dispose();
                            HandleResult(task, guid, action);
                            tcs.TrySetCanceled();

                            return;
                        }

                        if (token.IsCancellationRequested)
                        {
                            enumerator.Dispose();
                            HandleResult(t, guid, action);
                            tcs.TrySetCanceled();

                            return;
                        }

                        // The continuation always runs, and moveNext checks the token, so once
                        // cancellation is requested no further task is pulled.
                        task.ContinueWith(moveNext);
                    }
                }
                else
                {
                    // End of the sequence: t is the last task, or null if the sequence was empty.
                    enumerator.Dispose();
                    HandleResult(t, guid, action);
                    tcs.TrySetResult(true);
                }
            };

            // The first step runs on the thread pool, so enumeration never starts on the caller's
            // thread. It always runs, and moveNext checks the token.
            Task.Factory.StartNew(() => moveNext(null), CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);

            return tcs.Task;
        }

        /// <summary>
        /// The id is discarded, so this run can't be canceled through Cancel.
        /// </summary>
        public Task InvokeAsync(IEnumerable<Task> tasks, Action action)
        {
            Guid id = Guid.Empty;
            return InvokeAsync(tasks, ref id, action);
        }
        #endregion

        #region HandleResult
        /// <summary>
        /// Flatten unwraps nested AggregateExceptions. If the first inner exception is an
        /// MmsException, the event carries its server and error code; otherwise it carries an empty
        /// server and ServerConnectionError.
        /// </summary>
        private void PublishAdminServiceEvent(AggregateException aggregateException)
        {
            var myException = aggregateException.Flatten().InnerException as MmsException;

            _messenger.Publish(myException != null
                                   ? new AdminServiceEvent(myException.Server, myException.MmsRequestErrorDto.Error)
                                   : new AdminServiceEvent(string.Empty, MmsRequestError.ServerConnectionError), false);
        }

        /// <summary>
        /// On fault or cancel the action still runs, but with default(TResult), for example null
        /// for a reference type or 0 for int, so callers must accept that value. Only faults
        /// publish an event.
        /// </summary>
        private void HandleResult<TResult>(Task<TResult> task, Guid id, Action<TResult> action)
        {
            // False here means the operation was already canceled, so nothing is published and the
            // action is skipped.
            if (!TryRemoveTask(id))
                return;

            if (task != null)
            {
                if (task.IsFaulted || task.IsCanceled)
                {
                    if (task.IsFaulted)
                        PublishAdminServiceEvent(task.Exception);

                    if (action != null)
                        _uiSync.Send(() => action(default(TResult)));

                    return;
                }
            }

            if (action != null)
                _uiSync.Send(() => action(task.Result));
        }

        /// <summary>
        /// Here the action runs whatever the outcome. A fault publishes ServerConnectionError
        /// without looking at the exception, and a cancel publishes nothing.
        /// </summary>
        private void HandleResult(Task task, Guid id, Action action)
        {
            if (!TryRemoveTask(id))
                return;

            if (task != null)
            {
                if (task.IsFaulted)
                {
                    _messenger.Publish(new AdminServiceEvent(string.Empty, MmsRequestError.ServerConnectionError), false);
                }
            }

            if (action != null)
                _uiSync.Send(action);
        }
        #endregion
        #endregion

        #region Task invocation - service channel
        /// <summary>
        /// Reports a channel that faulted before the request could start; it stays silent if the id
        /// was already removed.
        /// </summary>
        private void CancelConnection(Guid id)
        {
            if (!TryRemoveTask(id))
                return;

            _messenger.Publish(new AdminServiceEvent(string.Empty, MmsRequestError.ServerConnectionError), false);
        }

        /// <summary>
        /// Cancels the superseded request, registers a new id, wraps the Begin/End pair with
        /// FromAsync and handles the outcome on the UI scheduler. FromAsync's last argument is a
        /// state object, so the token does not stop the call itself. A cancel only makes
        /// HandleResult skip publishing and the action.
        /// </summary>
        private Task InvokeServiceAsync<TInput, TResult>(Guid currentTaskId,
            Func<IAdminServiceAsync, Func<TInput, AsyncCallback, Object, IAsyncResult>> begin,
            Func<IAdminServiceAsync, Func<IAsyncResult, TResult>> end,
            TInput param,
            out Guid taskId,
            Action<TResult> action)
        {
            // The old request is canceled before the new id is created, so a repeated request
            // replaces the earlier one.
            Cancel(currentTaskId);

            var token = CreateTask(out taskId);
            var guid = taskId;

            var adminServiceAsync = GetChannel();

            try
            {
                // The returned task is the continuation, so it completes only after HandleResult
                // and the action have run.
                return Task.Factory
                     .FromAsync(begin(adminServiceAsync), end(adminServiceAsync), param, token)
                     .ContinueWith(t => HandleResult(t, guid, action), _uiSync.UiScheduler);


            }
            catch (CommunicationObjectFaultedException)
            {
                // The exception is thrown synchronously when Begin is called on a faulted channel.
                // The id is dropped, an event is published and a completed task is returned, so
                // callers waiting on it don't fault; the action is not run.
                CancelConnection(guid);
                return Task.FromResult<object>(null);
            }
        }

        /// <summary>
        /// Same flow as the method above, with a void End method and a parameterless action.
        /// </summary>
        private Task InvokeServiceAsync<TInput>(Guid currentTaskId,
            Func<IAdminServiceAsync, Func<TInput, AsyncCallback, Object, IAsyncResult>> begin,
            Func<IAdminServiceAsync, Action<IAsyncResult>> end,
            TInput param,
            out Guid taskId,
            Action action)
        {
            Cancel(currentTaskId);

            var token = CreateTask(out taskId);
            var guid = taskId;

            var adminServiceAsync = GetChannel();

            try
            {
                return Task.Factory
                    .FromAsync(begin(adminServiceAsync), end(adminServiceAsync), param, token)
                    .ContinueWith(t => HandleResult(t, guid, action), _uiSync.UiScheduler);

            }
            catch (CommunicationObjectFaultedException)
            {
                CancelConnection(guid);
                return Task.FromResult<object>(null);
            }
        }

        /// <summary>
        /// Same flow for Begin methods that take no input parameter.
        /// </summary>
        private Task InvokeServiceAsync<TResult>(Guid currentTaskId,
            Func<IAdminServiceAsync, Func<AsyncCallback, Object, IAsyncResult>> begin,
            Func<IAdminServiceAsync, Func<IAsyncResult, TResult>> end,
            out Guid taskId,
            Action<TResult> action)
        {
            Cancel(currentTaskId);

            var token = CreateTask(out taskId);
            var guid = taskId;

            var adminServiceAsync = GetChannel();

            try
            {
                return Task.Factory
                     .FromAsync(begin(adminServiceAsync), end(adminServiceAsync), token)
                     .ContinueWith(t => HandleResult(t, guid, action), _uiSync.UiScheduler);

            }
            catch (CommunicationObjectFaultedException)
            {
                CancelConnection(guid);
                return Task.FromResult<object>(null);
            }
        }

        /// <summary>
        /// Same flow with no input and no result.
        /// </summary>
        private Task InvokeServiceAsync(Guid currentTaskId,
            Func<IAdminServiceAsync, Func<AsyncCallback, Object, IAsyncResult>> begin,
            Func<IAdminServiceAsync, Action<IAsyncResult>> end,
            out Guid taskId,
            Action action)
        {
            Cancel(currentTaskId);

            var token = CreateTask(out taskId);
            var guid = taskId;

            var adminServiceAsync = GetChannel();

            try
            {
                return Task.Factory
                     .FromAsync(begin(adminServiceAsync), end(adminServiceAsync), token)
                     .ContinueWith(t => HandleResult(t, guid, action), _uiSync.UiScheduler);
            }
            catch (CommunicationObjectFaultedException)
            {
                CancelConnection(guid);
                return Task.FromResult<object>(null);
            }
        }
        #endregion

        #region Invokes service client
        /// <summary>
        /// Overloads that take currentTaskId cancel that task first. Overloads without it cancel
        /// nothing. The ref taskId lets the caller cancel the request later.
        /// </summary>
        public Task InvokeAsync<TInput, TResult>(Guid currentTaskId,
            Func<IAdminServiceAsync, Func<TInput, AsyncCallback, Object, IAsyncResult>> begin,
            Func<IAdminServiceAsync, Func<IAsyncResult, TResult>> end,
            TInput param,
            ref Guid taskId,
            Action<TResult> action)
        {
            return InvokeServiceAsync(currentTaskId, begin, end, param, out taskId, action);
        }

        public Task InvokeAsync<TInput, TResult>(Func<IAdminServiceAsync, Func<TInput, AsyncCallback, Object, IAsyncResult>> begin,
            Func<IAdminServiceAsync, Func<IAsyncResult, TResult>> end,
            TInput param,
            ref Guid taskId,
            Action<TResult> action)
        {
            return InvokeServiceAsync(Guid.Empty, begin, end, param, out taskId, action);
        }

        public Task InvokeAsync<TInput, TResult>(Func<IAdminServiceAsync, Func<TInput, AsyncCallback, Object, IAsyncResult>> begin,
            Func<IAdminServiceAsync, Func<IAsyncResult, TResult>> end,
            TInput param,
            Action<TResult> action)
        {
            Guid id;
            // The new id is discarded, so this request can't be canceled later.
            return InvokeServiceAsync(Guid.Empty, begin, end, param, out id, action);
        }

        /// <summary>
        /// Cancels the task that taskId holds, then stores the new request's id in it.
        /// </summary>
        public Task InvokeAsync<TInput, TResult>(ref Guid taskId,
            Func<IAdminServiceAsync, Func<TInput, AsyncCallback, Object, IAsyncResult>> begin,
            Func<IAdminServiceAsync, Func<IAsyncResult, TResult>> end,
            TInput param,
            Action<TResult> action)
        {
            // taskId is read by value as the request to cancel before it is written as the out
            // parameter. For example, if it holds A, A is canceled and taskId then holds the new
            // id B.
            return InvokeServiceAsync(taskId, begin, end, param, out taskId, action);
        }

        public Task InvokeAsync<TInput>(ref Guid taskId,
            Func<IAdminServiceAsync, Func<TInput, AsyncCallback, Object, IAsyncResult>> begin,
            Func<IAdminServiceAsync, Action<IAsyncResult>> end,
            TInput param,
            Action action)
        {
            return InvokeServiceAsync(taskId, begin, end, param, out taskId, action);
        }

        public Task InvokeAsync<TInput>(Guid currentTaskId,
            Func<IAdminServiceAsync, Func<TInput, AsyncCallback, Object, IAsyncResult>> begin,
            Func<IAdminServiceAsync, Action<IAsyncResult>> end,
            TInput param,
            ref Guid taskId,
            Action action)
        {
            return InvokeServiceAsync(currentTaskId, begin, end, param, out taskId, action);
        }

        public Task InvokeAsync<TInput>(Func<IAdminServiceAsync, Func<TInput, AsyncCallback, Object, IAsyncResult>> begin,
            Func<IAdminServiceAsync, Action<IAsyncResult>> end,
            TInput param,
            ref Guid taskId,
            Action action)
        {
            return InvokeServiceAsync(Guid.Empty, begin, end, param, out taskId, action);
        }

        /// <summary>
        /// With the default null action, HandleResult only removes the id and publishes faults.
        /// </summary>
        public Task InvokeAsync<TInput>(Func<IAdminServiceAsync, Func<TInput, AsyncCallback, Object, IAsyncResult>> begin,
            Func<IAdminServiceAsync, Action<IAsyncResult>> end,
            TInput param,
            Action action = null)
        {
            Guid id;
            return InvokeServiceAsync(Guid.Empty, begin, end, param, out id, action);
        }


        public Task InvokeAsync<TResult>(Guid currentTaskId,
            Func<IAdminServiceAsync, Func<AsyncCallback, Object, IAsyncResult>> begin,
            Func<IAdminServiceAsync, Func<IAsyncResult, TResult>> end,
            ref Guid taskId,
            Action<TResult> action)
        {
            return InvokeServiceAsync(currentTaskId, begin, end, out taskId, action);
        }

        public Task InvokeAsync<TResult>(Func<IAdminServiceAsync, Func<AsyncCallback, Object, IAsyncResult>> begin,
            Func<IAdminServiceAsync, Func<IAsyncResult, TResult>> end,
            ref Guid taskId,
            Action<TResult> action)
        {
            return InvokeServiceAsync(Guid.Empty, begin, end, out taskId, action);
        }

        public Task InvokeAsync<TResult>(Func<IAdminServiceAsync, Func<AsyncCallback, Object, IAsyncResult>> begin,
            Func<IAdminServiceAsync, Func<IAsyncResult, TResult>> end,
            Action<TResult> action)
        {
            Guid id;
            return InvokeServiceAsync(Guid.Empty, begin, end, out id, action);
        }


        public Task InvokeAsync(Guid currentTaskId,
            Func<IAdminServiceAsync, Func<AsyncCallback, Object, IAsyncResult>> begin,
            Func<IAdminServiceAsync, Action<IAsyncResult>> end,
            ref Guid taskId,
            Action action)
        {
            return InvokeServiceAsync(currentTaskId, begin, end, out taskId, action);
        }

        public Task InvokeAsync(Func<IAdminServiceAsync, Func<AsyncCallback, Object, IAsyncResult>> begin,
            Func<IAdminServiceAsync, Action<IAsyncResult>> end,
            ref Guid taskId,
            Action action)
        {
            return InvokeServiceAsync(Guid.Empty, begin, end, out taskId, action);
        }

        public Task InvokeAsync(Func<IAdminServiceAsync, Func<AsyncCallback, Object, IAsyncResult>> begin,
            Func<IAdminServiceAsync, Action<IAsyncResult>> end,
            Action action)
        {
            Guid id;
            return InvokeServiceAsync(Guid.Empty, begin, end, out id, action);
        }
        #endregion
    }
}
