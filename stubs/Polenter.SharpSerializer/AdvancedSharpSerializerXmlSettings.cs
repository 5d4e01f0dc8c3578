// Stand-in for Polenter.SharpSerializer: only the types and members the project uses.
using System;
using System.Collections.Generic;

namespace Polenter.Serialization
{
    public sealed class AdvancedSharpSerializerXmlSettings
    {
        public IList<Type> AttributesToIgnore { get; } = new List<Type>();

        public PropertiesToIgnore PropertiesToIgnore { get; } = new PropertiesToIgnore();
    }
}
