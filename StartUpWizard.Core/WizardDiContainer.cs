/*
 * Resolves wizard services by reflection. The Register methods fill a map from service type to
 * Registration. Resolve returns a stored instance if there is one; otherwise Create builds the
 * implementation and resolves each constructor parameter recursively through Resolve. One lock
 * guards the map and every stored instance, and Dispose empties the map before disposing the
 * stored instances outside the lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalnolio.AntiVirus.Business.StartUpWizard.Core
{
    /// <summary>
    /// Small IoC container of the wizard. A singleton is created on its first Resolve and kept; a
    /// transient is created anew on every Resolve. Constructor parameters are resolved from the
    /// container (the public constructor with the most parameters is used). A later registration
    /// of the same service replaces the earlier one.
    /// </summary>
    public class WizardDiContainer : IWizardContainerService, IDisposable
    {
        /// <summary>
        /// Guards _registrations and each Registration.Instance. The nested Resolve calls made from
        /// Create take it again on the same thread, which works because Monitor locks are
        /// reentrant.
        /// </summary>
        private readonly object _lockObj = new object();

        private readonly Dictionary<Type, Registration> _registrations = new Dictionary<Type, Registration>();

        public WizardDiContainer()
        {
            // The container registers itself, so a constructor asking for IWizardContainerService
            // receives this instance; Dispose skips that entry by reference.
            _registrations[typeof(IWizardContainerService)] =
                new Registration(typeof(WizardDiContainer), true) { Instance = this };
        }

        public void RegisterSingleton<TService, TImplementation>() where TImplementation : TService
        {
            Register(typeof(TService), typeof(TImplementation), true);
        }

        public void RegisterTransient<TService, TImplementation>() where TImplementation : TService
        {
            Register(typeof(TService), typeof(TImplementation), false);
        }

        public void RegisterTransient<TService>()
        {
            Register(typeof(TService), typeof(TService), false);
        }

        public T Resolve<T>()
        {
            return (T) Resolve(typeof(T));
        }

        public void Dispose()
        {
            List<IDisposable> instances;
            lock (_lockObj)
            {
                // Distinct disposes each object once even if it sits under more than one
                // registration. The container itself is excluded so Dispose does not call itself.
                instances = _registrations.Values
                    .Select(x => x.Instance as IDisposable)
                    .Where(x => x != null && !ReferenceEquals(x, this))
                    .Distinct()
                    .ToList();
                _registrations.Clear();
            }

            // Disposal runs after the lock is released. By then the map is empty, so a Resolve
            // arriving during disposal throws the not-registered exception.
            foreach (var instance in instances)
            {
                instance.Dispose();
            }
        }

        private void Register(Type service, Type implementation, bool isSingleton)
        {
            lock (_lockObj)
            {
                // Overwrites any earlier registration of the same service and drops its stored
                // singleton without disposing it.
                _registrations[service] = new Registration(implementation, isSingleton);
            }
        }

        private object Resolve(Type service)
        {
            lock (_lockObj)
            {
                if (!_registrations.TryGetValue(service, out var registration))
                {
                    throw new InvalidOperationException($"Type {service.FullName} is not registered.");
                }

                // Only singletons after their first Resolve, and the container's own entry, have
                // Instance set; transients always fall through and are built anew.
                if (registration.Instance != null)
                {
                    return registration.Instance;
                }

                // Construction runs under the lock, so a singleton is built at most once even if
                // two threads resolve it together.
                var instance = Create(registration.Implementation);
                if (registration.IsSingleton)
                {
                    registration.Instance = instance;
                }

                return instance;
            }
        }

        private object Create(Type implementation)
        {
            // Picks the public constructor with the most parameters. For example, with
            // constructors () and (IFoo, IBar), the two-parameter one is used. For a tie, the
            // first one in GetConstructors order wins, and that order is not defined.
            var constructor = implementation.GetConstructors()
                .OrderByDescending(x => x.GetParameters().Length)
                .FirstOrDefault();
            if (constructor == null)
            {
                throw new InvalidOperationException($"Type {implementation.FullName} has no public constructor.");
            }

            // Every parameter type must itself be registered; otherwise the nested Resolve throws
            // InvalidOperationException naming that type, and a plain string or int parameter
            // fails the same way.
            var arguments = constructor.GetParameters()
                .Select(x => Resolve(x.ParameterType))
                .ToArray();
            return constructor.Invoke(arguments);
        }

        private sealed class Registration
        {
            public Registration(Type implementation, bool isSingleton)
            {
                Implementation = implementation;
                IsSingleton = isSingleton;
            }

            public Type Implementation { get; }

            public bool IsSingleton { get; }

            /// <summary>
            /// Set on the first Resolve of a singleton and at construction for the container's own
            /// entry; it stays null for transients.
            /// </summary>
            public object Instance { get; set; }
        }
    }
}
