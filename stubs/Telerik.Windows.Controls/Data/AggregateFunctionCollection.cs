// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.Collections.ObjectModel;

namespace Telerik.Windows.Data
{
    public class AggregateFunctionCollection : Collection<AggregateFunction>
    {
    }
}
