// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// A column whose cells show the value that DataMemberBinding reads from each item.
    /// </summary>
    public class GridViewBoundColumnBase : GridViewColumn
    {
        private static readonly DependencyProperty ValueProperty = DependencyProperty.RegisterAttached(
            "Value", typeof(object), typeof(GridViewBoundColumnBase), new PropertyMetadata(null));

        public Binding DataMemberBinding { get; set; }

        public bool ShowFieldFilters { get; set; } = true;

        /// <summary>
        /// The value DataMemberBinding gives for the item; null without a binding.
        /// </summary>
        public object GetValueForItem(object item)
        {
            if (DataMemberBinding == null)
            {
                return null;
            }

            var target = new ContentControl { DataContext = item };
            BindingOperations.SetBinding(target, ValueProperty, DataMemberBinding);
            var value = target.GetValue(ValueProperty);
            BindingOperations.ClearBinding(target, ValueProperty);
            return value;
        }

        internal override FrameworkElementFactory CreateCellContent()
        {
            if (DataMemberBinding == null)
            {
                return null;
            }

            var text = new FrameworkElementFactory(typeof(TextBlock));
            text.SetBinding(TextBlock.TextProperty, DataMemberBinding);
            return text;
        }
    }
}
