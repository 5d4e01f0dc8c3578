/*
 * Declares the contracts for a weak event handler: the wrapped EventHandler with its target and
 * method, a check that may unregister it, and a delegate type for unregistering.
 */
using System;
using System.Windows;
using System.Windows.Threading;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers
{
    internal interface IWeakEventLifetime
    {
        Boolean UnregisterIfNecessary();
    }

    public delegate void UnregisterEventHandler<E>(EventHandler<E> eventHandler) where E : EventArgs;
    
    internal interface IWeakEventHandler<E> : IWeakEventLifetime where E : EventArgs
    {
        EventHandler<E> Handler { get; }
        Object Target { get; }
        System.Reflection.MethodInfo Method { get; }
    }
}
