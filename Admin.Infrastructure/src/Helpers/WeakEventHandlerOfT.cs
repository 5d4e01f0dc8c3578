using System;
using SystemWeakReference = System.WeakReference;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers
{
    /// <summary>
    /// Holds the subscriber of an event only through a weak reference. T is the declaring type of
    /// the handler method. Once the subscriber is collected, the handler detaches itself through
    /// the unregister callback.
    /// </summary>
    internal sealed class WeakEventHandler<T, E> : IWeakEventHandler<E> where T : class where E : EventArgs
    {
        private delegate void OpenEventHandler(T @this, Object sender, E e);

        private readonly SystemWeakReference _targetRef;
        private readonly OpenEventHandler _openHandler;
        private readonly EventHandler<E> _handler;
        private UnregisterEventHandler<E> _unregister;

        public WeakEventHandler(EventHandler<E> eventHandler, UnregisterEventHandler<E> unregister)
        {
            _targetRef = new SystemWeakReference(eventHandler.Target);
            _openHandler = (OpenEventHandler)Delegate.CreateDelegate(typeof(OpenEventHandler), null, eventHandler.Method);
            _handler = Invoke;
            _unregister = unregister;
        }

        public EventHandler<E> Handler => _handler;

        public Object Target => _targetRef.Target;

        public System.Reflection.MethodInfo Method => _openHandler.Method;

        private void Invoke(Object sender, E e)
        {
            var target = _targetRef.Target as T;
            if (target != null)
                _openHandler(target, sender, e);
            else
                UnregisterIfNecessary();
        }

        public Boolean UnregisterIfNecessary()
        {
            if (_targetRef.IsAlive)
                return false;

            _unregister?.Invoke(_handler);
            _unregister = null;
            return true;
        }
    }
}
