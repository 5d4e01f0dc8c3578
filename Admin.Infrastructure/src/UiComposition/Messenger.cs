/*
 * Delivers messages to subscribers keyed by the generic type argument T, not by the message's
 * runtime type. Each subscriber is held only through a weak reference to its target object.
 * Publish runs the matching handlers on the UI thread through the injected IUISyncContext and
 * drops handlers whose target has been collected. Every access to the handler table happens under
 * a lock on it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows.Threading;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition
{
  [Export(typeof(IMessenger)), PartCreationPolicy(CreationPolicy.Shared)]
  public sealed class Messenger : IMessenger
  {
    readonly IUISyncContext _uiSync;

    #region Injected constructor

    [ImportingConstructor]
    public Messenger(IUISyncContext uiSync)
    {
      _uiSync = uiSync;
    }

    #endregion

    #region Subscribe/Publish

    /// <summary>
    /// Holds the target weakly and calls the method through an open delegate that takes the target
    /// as its first argument, so the stored delegate keeps nothing alive.
    /// </summary>
    public sealed class WeakActionHandler<T, E> : IWeakActionHandler where T : class
    {
      delegate void OpenEventHandler(T @this, E e);
      readonly WeakReference _targetRef;
      readonly OpenEventHandler _openHandler;

      object IWeakActionHandler.Target => _targetRef.Target;

      public WeakActionHandler(Action<E> eventHandler)
      {
        _targetRef = new WeakReference(eventHandler.Target);
        _openHandler = (OpenEventHandler)System.Delegate.CreateDelegate(typeof(OpenEventHandler), null, eventHandler.Method);
      }

      bool Invoke(E e)
      {
        // Returns false once the target has been collected, which tells Publish to remove this
        // handler.
        T target = _targetRef.Target as T;
        if (target == null)
          return false; // Clean up the list
        _openHandler(target, e);
        return true;
      }

      bool IWeakActionHandler.Invoke(object e)
      {
        return Invoke((E)e);
      }
    }

    private static IWeakActionHandler Create<E>(Action<E> eventHandler)
    {
      if (eventHandler == null)
        throw new ArgumentNullException(nameof(eventHandler));
      // An open delegate needs an instance to call on, so static methods and delegates without a
      // target are rejected.
      if (eventHandler.Method.IsStatic || eventHandler.Target == null)
        throw new ArgumentException("Only instance methods are supported.", nameof(eventHandler));

      // The type arguments are only known at runtime: the method's declaring type and E.
      return Activator.CreateInstance(
        typeof(WeakActionHandler<,>).MakeGenericType(eventHandler.Method.DeclaringType, typeof(E)),
        eventHandler
      ) as IWeakActionHandler;
    }

    private interface IWeakActionHandler
    {
      bool Invoke(object obj);

      object Target { get; }
    }

    readonly Dictionary<Type, List<IWeakActionHandler>> _items = new Dictionary<Type, List<IWeakActionHandler>>();

    public void Subscribe<T>(Action<T> handler)
    {
      lock (_items)
      {
        List<IWeakActionHandler> handlers;
        if (!_items.TryGetValue(typeof(T), out handlers))
        {
          handlers = new List<IWeakActionHandler>();
          _items.Add(typeof(T), handlers);
        }
        handlers.Add(Create(handler));
      }
    }

    public void Unsubscribe<T>(Action<T> handler)
    {
      lock (_items)
      {
        List<IWeakActionHandler> handlers;
        if (_items.TryGetValue(typeof(T), out handlers))
        {
          object target = handler.Target;
          // Removes every handler of T whose target equals this handler's target, not only this
          // method, and also any handler whose target is gone.
          handlers.RemoveAll(item =>
          {
            var ih = item.Target;
            return ih == null || ih.Equals(target);
          });
        }
      }
    }

    public void Publish<T>(T message, bool send = false)
    {
      if (send)
      {
        // Send blocks the caller until the handlers have run on the UI thread; Post returns at
        // once.
        _uiSync.Send(() =>
        {
          lock (_items)
          {
            List<IWeakActionHandler> handlers;
            // Looping over a snapshot lets dead handlers be removed from the list during the loop.
            if (_items.TryGetValue(typeof(T), out handlers))
              foreach (var item in handlers.ToArray())
                if (!item.Invoke(message))
                  handlers.Remove(item);
          }
        });
      }
      else
      {
        _uiSync.Post(() =>
        {
          lock (_items)
          {
            List<IWeakActionHandler> handlers;
            if (_items.TryGetValue(typeof(T), out handlers))
              foreach (var item in handlers.ToArray())
                if (!item.Invoke(message))
                  handlers.Remove(item);
          }
        });
        
      }
    }

    #endregion
  }
}
