// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System;

namespace Telerik.Windows.Controls.ChartView
{
    /// <summary>
    /// Reads the value that ValueSelector gives for the item.
    /// </summary>
    public class GenericDataPointBinding<TElement, TResult> : DataPointBinding
    {
        public Func<TElement, TResult> ValueSelector { get; set; }

        public override object GetValue(object instance)
        {
            return ValueSelector((TElement)instance);
        }
    }
}
