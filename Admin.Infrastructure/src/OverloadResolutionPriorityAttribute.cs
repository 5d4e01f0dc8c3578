namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// The compiler's overload priority (C# 13), which .NET Framework does not declare: among
    /// applicable overloads, those of higher priority win. ViewModel gives its name-first
    /// GetValue/SetValue priority over the caller-name forms, so SetValue("Name", "text") stays
    /// unambiguous.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
    internal sealed class OverloadResolutionPriorityAttribute : Attribute
    {
        public OverloadResolutionPriorityAttribute(int priority)
        {
            Priority = priority;
        }

        public int Priority { get; }
    }
}
