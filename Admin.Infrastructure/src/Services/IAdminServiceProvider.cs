/*
 * Declares the entry points the console uses to call the admin service asynchronously. Every
 * overload takes a begin selector and an end selector over IAdminServiceAsync, so a call names a
 * pair such as BeginGetPatchSettings and EndGetPatchSettings by method group rather than invoking
 * it. The provider supplies the service instance. Overloads differ only in whether the call takes
 * an input argument, returns a result, writes its id back through ref taskId, or names a
 * currentTaskId to replace.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services
{
    /// <summary>
    /// Runs service requests and task sequences off the UI thread and hands their results back on
    /// it. A ref taskId receives the new request's id; when it comes first, or with a
    /// currentTaskId, the task it held is cancelled first.
    /// </summary>
    public interface IAdminServiceProvider
    {
        /// <summary>
        /// Takes an id that was previously written back through one of the ref taskId parameters.
        /// </summary>
        void Cancel(Guid taskId);

        /// <summary>
        /// Runs a set of tasks the caller has already created as one request; action takes no
        /// argument because the provider produces no single result for it.
        /// </summary>
        Task InvokeAsync(IEnumerable<Task> tasks, ref Guid taskId, Action action = null);

        Task InvokeAsync(IEnumerable<Task> tasks, Action action = null);

        /// <summary>
        /// begin maps the service to its BeginX method group and end maps it to the matching EndX.
        /// TInput is the one argument passed to BeginX, and TResult is what EndX returns to action.
        /// </summary>
        Task InvokeAsync<TInput, TResult>(Guid currentTaskId, Func<IAdminServiceAsync, Func<TInput, AsyncCallback, Object, IAsyncResult>> begin, Func<IAdminServiceAsync, Func<IAsyncResult, TResult>> end, TInput param, ref Guid taskId, Action<TResult> action);

        Task InvokeAsync<TInput, TResult>(Func<IAdminServiceAsync, Func<TInput, AsyncCallback, Object, IAsyncResult>> begin, Func<IAdminServiceAsync, Func<IAsyncResult, TResult>> end, TInput param, ref Guid taskId, Action<TResult> action);

        Task InvokeAsync<TInput, TResult>(Func<IAdminServiceAsync, Func<TInput, AsyncCallback, Object, IAsyncResult>> begin, Func<IAdminServiceAsync, Func<IAsyncResult, TResult>> end, TInput param, Action<TResult> action);

        Task InvokeAsync<TInput, TResult>(ref Guid taskId, Func<IAdminServiceAsync, Func<TInput, AsyncCallback, Object, IAsyncResult>> begin, Func<IAdminServiceAsync, Func<IAsyncResult, TResult>> end, TInput param, Action<TResult> action);

        /// <summary>
        /// These overloads take Action&lt;IAsyncResult&gt; as end, so they fit the void End
        /// methods, and action receives no value.
        /// </summary>
        Task InvokeAsync<TInput>(ref Guid taskId, Func<IAdminServiceAsync, Func<TInput, AsyncCallback, Object, IAsyncResult>> begin, Func<IAdminServiceAsync, Action<IAsyncResult>> end, TInput param, Action action);

        Task InvokeAsync<TInput>(Guid currentTaskId, Func<IAdminServiceAsync, Func<TInput, AsyncCallback, Object, IAsyncResult>> begin, Func<IAdminServiceAsync, Action<IAsyncResult>> end, TInput param, ref Guid taskId, Action action);

        Task InvokeAsync<TInput>(Func<IAdminServiceAsync, Func<TInput, AsyncCallback, Object, IAsyncResult>> begin, Func<IAdminServiceAsync, Action<IAsyncResult>> end, TInput param, ref Guid taskId, Action action);

        Task InvokeAsync<TInput>(Func<IAdminServiceAsync, Func<TInput, AsyncCallback, Object, IAsyncResult>> begin, Func<IAdminServiceAsync, Action<IAsyncResult>> end, TInput param, Action action = null);

        /// <summary>
        /// These overloads fit Begin methods that take only the callback and state, with no input
        /// argument.
        /// </summary>
        Task InvokeAsync<TResult>(Guid currentTaskId, Func<IAdminServiceAsync, Func<AsyncCallback, Object, IAsyncResult>> begin, Func<IAdminServiceAsync, Func<IAsyncResult, TResult>> end, ref Guid taskId, Action<TResult> action);

        Task InvokeAsync<TResult>(Func<IAdminServiceAsync, Func<AsyncCallback, Object, IAsyncResult>> begin, Func<IAdminServiceAsync, Func<IAsyncResult, TResult>> end, ref Guid taskId, Action<TResult> action);

        Task InvokeAsync<TResult>(Func<IAdminServiceAsync, Func<AsyncCallback, Object, IAsyncResult>> begin, Func<IAdminServiceAsync, Func<IAsyncResult, TResult>> end, Action<TResult> action);

        Task InvokeAsync(Guid currentTaskId, Func<IAdminServiceAsync, Func<AsyncCallback, Object, IAsyncResult>> begin, Func<IAdminServiceAsync, Action<IAsyncResult>> end, ref Guid taskId, Action action);

        Task InvokeAsync(Func<IAdminServiceAsync, Func<AsyncCallback, Object, IAsyncResult>> begin, Func<IAdminServiceAsync, Action<IAsyncResult>> end, ref Guid taskId, Action action);

        Task InvokeAsync(Func<IAdminServiceAsync, Func<AsyncCallback, Object, IAsyncResult>> begin, Func<IAdminServiceAsync, Action<IAsyncResult>> end, Action action);
    }
}
