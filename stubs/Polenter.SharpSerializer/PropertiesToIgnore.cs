// Stand-in for Polenter.SharpSerializer: only the types and members the project uses.
using System;
using System.Collections.Generic;

namespace Polenter.Serialization
{
    public sealed class PropertiesToIgnore
    {
        private readonly List<KeyValuePair<Type, string>> _items = new List<KeyValuePair<Type, string>>();

        public void Add(Type type, string propertyName)
        {
            _items.Add(new KeyValuePair<Type, string>(type, propertyName));
        }
    }
}
