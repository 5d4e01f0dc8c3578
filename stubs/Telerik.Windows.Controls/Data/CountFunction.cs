// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.Collections.Generic;
using System.Linq;

namespace Telerik.Windows.Data
{
    /// <summary>
    /// Counts the values of a column.
    /// </summary>
    public class CountFunction : AggregateFunction
    {
        public override object Calculate(IEnumerable<object> values)
        {
            return values.Count();
        }
    }
}
