/*
 * Runs a caller-supplied function on a BackgroundWorker and hands its result to a completion
 * action. It raises BackgroundTaskStarted before the work begins and BackgroundTaskCompleted after
 * the action has run. The constructor only stores the two delegates. Each RunBackgroundTask call
 * builds a new worker, so one manager can start the same function several times.
 */
using System;
using System.Threading;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers
{
    /// <summary>
    /// Manages the execution of a background thread and its callback.
    /// </summary>
    /// <typeparam name="T">The background worker result type.</typeparam>
    public class BackgroundTaskManager<T>
    {
        /// <summary>
        /// Register this event handler to know when the background task has started.
        /// </summary>
        public EventHandler<EventArgs> BackgroundTaskStarted;
        /// <summary>
        /// Register this event handler to know when the background task has completed.
        /// </summary>
        public EventHandler<EventArgs> BackgroundTaskCompleted;
        /// <summary>
        /// The function to be ran in the background thread.
        /// </summary>
        private Func<T> TaskFunc { get; set; }
        /// <summary>
        /// The post processing action to be called when the background thread has finished running.
        /// </summary>
        private Action<T> CompletionAction { get; set; }
        /// <summary>
        /// Waits until the background has finished.
        /// </summary>
        public AutoResetEvent CompletionWaitHandle { get; set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="BackgroundTaskManager{T}"/> class.
        /// </summary>
        /// <param name="taskFunc">The function to be ran in the background thread.</param>
        /// <param name="completionAction">The post processing action to be called when the background thread has finished running.</param>
        public BackgroundTaskManager(Func<T> taskFunc, Action<T> completionAction)
        {
            TaskFunc = taskFunc; CompletionAction = completionAction;
        }
        /// <summary>
        /// Runs background task.
        /// </summary>
        public void RunBackgroundTask()
        {
            var bw = new System.ComponentModel.BackgroundWorker();
            // This worker runs the task function in the background.
            bw.DoWork += (sender, e) =>
            {
                // The return value travels through e.Result so that RunWorkerCompleted can read
                // it. An exception thrown by the function is captured by the worker and surfaces
                // there as e.Error instead of propagating.
                e.Result = TaskFunc();
            };
            // This event is raised by the worker when it has completed its operation.
            bw.RunWorkerCompleted += (sender, e) =>
            {
                // e.Result is read only when there was no error. After a failure the completion
                // action receives the type's default value instead, for example null for a
                // reference type or 0 for Int32.
                CompletionAction(e.Error == null ? (T) e.Result : default(T));
                // Raised only after the completion action has returned, so listeners see its
                // effects. The sender is always null.
                BackgroundTaskCompleted?.Invoke(null, EventArgs.Empty);
            };
            // Raised synchronously on the calling thread before RunWorkerAsync, so its handlers
            // finish before the work is queued.
            BackgroundTaskStarted?.Invoke(null, EventArgs.Empty);
            // Start the asynchronous operation.
            bw.RunWorkerAsync();
        }
    }
}
