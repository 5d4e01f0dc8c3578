using System;
using System.Collections.Generic;
using SystemWeakReference = System.WeakReference;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers
{
    /// <summary>
    /// Helps in dealing with weak event handlers.
    /// </summary>
    public static class WeakEventHandlerExtensions
    {
        /// <summary>
        /// Helps in removing a weak event handler from the internal list.
        /// </summary>
        /// <typeparam name="E">The event argument.</typeparam>
        /// <param name="eventHandler">The event handler.</param>
        /// <param name="found">A delegate which is called when the event is found.</param>
        /// <returns>Return if the weak event handler could be removed or not.</returns>
        public static Boolean TryRemove<E>(this EventHandler<E> eventHandler, Action<EventHandler<E>> found) where E : EventArgs
        {
            if (eventHandler == null) {
                throw new ArgumentNullException(nameof(eventHandler));
            }
            if (eventHandler.Method.IsStatic || eventHandler.Target == null) {
                throw new ArgumentException("Only instance methods are supported.", nameof(eventHandler));
            }
            foreach (object o in _events) {
                if (!(o is IWeakEventHandler<E> we)) continue;
                var t = we.Target;
                if (t != null && eventHandler.Target.Equals(t) && eventHandler.Method.Equals(we.Method)) {
                    found(we.Handler);
                    _events.Remove(we);
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Helps in creating a weak event handler to an event handler.
        /// </summary>
        /// <typeparam name="E">The event argument.</typeparam>
        /// <param name="eventHandler">The event handler.</param>
        /// <param name="unregister">A delegate which is called when the event handler is unregistered.</param>
        /// <returns>Return a weak event handler of type <see cref="EventHandler{E}"/>.</returns>
        public static EventHandler<E> MakeWeak<E>(this EventHandler<E> eventHandler, UnregisterEventHandler<E> unregister) where E : EventArgs
        {
            if (eventHandler == null) {
                throw new ArgumentNullException(nameof(eventHandler));
            }
            if (eventHandler.Method.IsStatic || eventHandler.Target == null) {
                throw new ArgumentException("Only instance methods are supported.", nameof(eventHandler));
            }
            var we = Activator.CreateInstance(typeof(WeakEventHandler<,>).MakeGenericType(eventHandler.Method.DeclaringType, typeof(E)), eventHandler, unregister) as IWeakEventHandler<E>;
            // Remove the weak events which unregistered themselves.
            _events.RemoveAll(item => item is IWeakEventLifetime iwe && iwe.UnregisterIfNecessary());
            _events.Add(we);
            return we.Handler;
        }
        /// <summary>
        /// A list of weak events.
        /// </summary>
        private static readonly List<object> _events = new List<object>();
    }

}
