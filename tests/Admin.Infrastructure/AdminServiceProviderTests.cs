/*
 * Tests how AdminServiceProvider runs work in sequence. InvokeAsync walks an enumerable of tasks
 * and asks for the next one only after the previous task has ended, then runs a final action.
 * Failures are published as AdminServiceEvent on the messenger, and the fixture collects them in
 * _errors. Cancel, given the id a call hands back, keeps the action from running and ends the
 * returned task as cancelled. Each test gets a fresh provider whose UI context runs actions inline
 * and whose session manager refuses database access, so only the task pipeline runs.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Dalnolio.AntiVirus.Business.Admin.Database;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Models;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using Xunit;

namespace Dalnolio.AntiVirus.Business.Tests.Infrastructure
{
    public class AdminServiceProviderTests
    {
        /// <summary>
        /// GetDb throws, so any path that reaches the database fails the test at once; registering
        /// does nothing.
        /// </summary>
        private sealed class NoSession : IAdminServiceSessionManager
        {
            public RequestManager GetDb() => throw new NotSupportedException();
            public void Register(bool useTestLinks) { }
            public void Unregister() { }
        }

        private readonly Messenger _messenger;
        /// <summary>
        /// Every AdminServiceEvent published during a test, in arrival order; tests assert how many
        /// there are and which MmsRequestError each one carries.
        /// </summary>
        private readonly List<AdminServiceEvent> _errors = new List<AdminServiceEvent>();
        private readonly AdminServiceProvider _provider;

        public AdminServiceProviderTests()
        {
            var sync = new FakeUISyncContext();
            _messenger = new Messenger(sync);
            _messenger.Subscribe<AdminServiceEvent>(OnError);
            _provider = new AdminServiceProvider(sync, new NoSession(), _messenger, Settings());
        }

        private static AdminSettings Settings()
        {
            var settings = new AdminSettings();
            settings.SetVersion("1.0");
            return settings;
        }

        private void OnError(AdminServiceEvent e) => _errors.Add(e);

        /// <summary>
        /// Waits up to ten seconds and swallows the AggregateException that a faulted or cancelled
        /// task throws from Wait, so callers can assert the task's Status themselves.
        /// </summary>
        private static void Wait(Task task)
        {
            try
            {
                task.Wait(TimeSpan.FromSeconds(10));
            }
            catch (AggregateException)
            {
            }
        }

        [Fact]
        public void InvokeAsync_RunsTheTasksInOrderThenTheAction()
        {
            var steps = new List<string>();
            // Iterator: the code before each yield runs only when the provider asks for the next
            // task, so the list shows whether a step started before the previous task ended.
            IEnumerable<Task> Sequence()
            {
                steps.Add("a");
                yield return Task.Run(() => steps.Add("a done"));
                steps.Add("b");
                yield return Task.Run(() => steps.Add("b done"));
            }

            var task = _provider.InvokeAsync(Sequence(), () => steps.Add("action"));
            Wait(task);

            Assert.Equal(TaskStatus.RanToCompletion, task.Status);
            // "b" after "a done" proves the provider waited for the first Task.Run before pulling
            // the next step, and the action comes last.
            Assert.Equal(new[] { "a", "a done", "b", "b done", "action" }, steps);
            Assert.Empty(_errors);
        }

        [Fact]
        public void InvokeAsync_StopsAtTheFirstFaultAndReportsAConnectionError()
        {
            var steps = new List<string>();
            IEnumerable<Task> Sequence()
            {
                // The first task faults, so the code after this yield must never run.
                yield return Task.Run(() => throw new InvalidOperationException());
                steps.Add("after fault");
                yield return Task.FromResult(true);
            }

            var task = _provider.InvokeAsync(Sequence(), () => steps.Add("action"));
            Wait(task);

            // Even after a fault the action still runs, and the returned task ends Canceled rather
            // than Faulted, with exactly one ServerConnectionError published.
            Assert.Equal(TaskStatus.Canceled, task.Status);
            Assert.Equal(new[] { "action" }, steps);
            var error = Assert.Single(_errors);
            Assert.Equal(MmsRequestError.ServerConnectionError, error.Error);
        }

        [Fact]
        public void Cancel_KeepsTheActionFromRunning()
        {
            var gate = new TaskCompletionSource<bool>();
            var actionRan = false;
            IEnumerable<Task> Sequence()
            {
                yield return gate.Task;
            }

            // Starts empty and comes back through ref holding the id that Cancel takes.
            var taskId = Guid.Empty;
            _provider.InvokeAsync(Sequence(), ref taskId, () => actionRan = true);
            // Cancel comes before the gate opens, so the only task is still pending; the sleep
            // gives any continuation time to run before the check.
            _provider.Cancel(taskId);
            gate.SetResult(true);
            Thread.Sleep(200);

            Assert.False(actionRan);
        }

        [Fact]
        public void Cancel_WhileATaskRuns_EndsTheReturnedTaskAsCancelled()
        {
            var gate = new TaskCompletionSource<bool>();
            var started = new ManualResetEventSlim();
            IEnumerable<Task> Sequence()
            {
                started.Set();
                yield return gate.Task;
            }

            var taskId = Guid.Empty;
            var task = _provider.InvokeAsync(Sequence(), ref taskId, () => { });
            // Waits until the iterator has started, then a little longer, so the provider is
            // already awaiting the gate task when Cancel arrives.
            Assert.True(started.Wait(TimeSpan.FromSeconds(10)));
            Thread.Sleep(100);
            _provider.Cancel(taskId);
            gate.SetResult(true);
            Wait(task);

            Assert.Equal(TaskStatus.Canceled, task.Status);
        }

        [Fact]
        public void EndOfACallWithoutResult_ReportsTheServiceFailure()
        {
            var actionRan = false;
            // An APM-style Begin: it returns a task that is already faulted as its IAsyncResult,
            // and it calls back with that task from a continuation.
            Func<IAdminServiceAsync, Func<string, AsyncCallback, object, IAsyncResult>> begin = s => (param, callback, state) =>
            {
                var failed = Task.FromException<bool>(new InvalidOperationException());
                failed.ContinueWith(t => callback(t));
                return failed;
            };
            // EndRemoveLogin returns nothing, which is the path this test checks.
            Func<IAdminServiceAsync, Action<IAsyncResult>> end = s => s.EndRemoveLogin;
            var task = _provider.InvokeAsync(begin, end, "mms.test", () => actionRan = true);
            Wait(task);

            // A failing end call doesn't stop the action; the failure comes out as one
            // ServerConnectionError event and not as an exception.
            Assert.True(actionRan);
            var error = Assert.Single(_errors);
            Assert.Equal(MmsRequestError.ServerConnectionError, error.Error);
        }
    }
}
