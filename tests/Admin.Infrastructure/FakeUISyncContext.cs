/*
 * Lets UI-bound code run synchronously in tests, so whatever Post, Send and Execute do is done by
 * the time the call returns.
 */
using System;
using System.Threading.Tasks;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;

namespace Dalnolio.AntiVirus.Business.Tests.Infrastructure
{
    /// <summary>
    /// Runs every UI action at once on the calling thread.
    /// </summary>
    internal sealed class FakeUISyncContext : IUISyncContext
    {
        /// <summary>
        /// Continuations meant for the UI go to the default thread-pool scheduler.
        /// </summary>
        public TaskScheduler UiScheduler => TaskScheduler.Default;

        public void EnsureInitialized()
        {
        }

        public void Post(Action action) => action();

        public void Send(Action action) => action();

        public Task Execute(Action action)
        {
            action();
            return Task.FromResult(true);
        }
    }
}
