/*
 * Runs an action or function on a Dispatcher's thread. From another thread it calls Invoke at the
 * given priority and blocks until the work finishes. On the owning thread it runs the code at
 * once, so it skips the queue and ignores the priority. Overloads without a priority use Normal,
 * and a function's result comes back cast to T.
 */
using System;
using System.Windows.Threading;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions
{
    public static class DispatcherExtensions
    {
        public static void InvokeIfRequired(this Dispatcher dispatcher, Action action, DispatcherPriority priority)
        {
            if (!dispatcher.CheckAccess())
                dispatcher.Invoke(priority, action);
            else
                action?.Invoke();
        }

        public static void InvokeIfRequired(this Dispatcher dispatcher, Action action)
        {
            InvokeIfRequired(dispatcher, action, DispatcherPriority.Normal);
        }

        public static T InvokeIfRequired<T>(this Dispatcher dispatcher, Func<T> function, DispatcherPriority priority)
        {
            if (!dispatcher.CheckAccess())
                return (T) dispatcher.Invoke(priority, function);

            return function();
        }
        public static T InvokeIfRequired<T>(this Dispatcher dispatcher, Func<T> function)
        {
            return InvokeIfRequired(dispatcher, function, DispatcherPriority.Normal);
        }
    }
}
