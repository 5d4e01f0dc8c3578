using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper
{
    /// <summary>
    /// Registered once per type before its properties are read through TypeDescriptor. It hands
    /// every request to the provider the type had before.
    /// </summary>
    public sealed class HyperTypeDescriptionProvider : TypeDescriptionProvider
    {
        private static readonly HashSet<Type> Registered = new HashSet<Type>();

        private HyperTypeDescriptionProvider(TypeDescriptionProvider parent)
            : base(parent)
        {
        }

        public static void Add(Type type)
        {
            lock (Registered)
            {
                if (!Registered.Add(type))
                {
                    return;
                }
            }

            TypeDescriptor.AddProvider(new HyperTypeDescriptionProvider(TypeDescriptor.GetProvider(type)), type);
        }
    }
}
