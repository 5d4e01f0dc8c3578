// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.Collections.Generic;

namespace Telerik.Windows.Data
{
    /// <summary>
    /// A function over the values of a column, such as a count or a sum.
    /// </summary>
    public abstract class AggregateFunction
    {
        public string Caption { get; set; }

        /// <summary>
        /// The name that finds this function's result, made from the type and the instance.
        /// </summary>
        public string FunctionName => GetType().Name + "_" + GetHashCode();

        public string ResultFormatString { get; set; }

        public abstract object Calculate(IEnumerable<object> values);
    }
}
