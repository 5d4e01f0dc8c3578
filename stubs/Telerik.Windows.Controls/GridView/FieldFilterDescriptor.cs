// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.ComponentModel;
using Telerik.Windows.Data;

namespace Telerik.Windows.Controls.GridView
{
    /// <summary>
    /// Up to two operator filters on a column's value, joined by LogicalOperator.
    /// </summary>
    public class FieldFilterDescriptor : INotifyPropertyChanged
    {
        private FilterCompositionLogicalOperator _logicalOperator;

        public FieldFilterDescriptor()
        {
            Filter1.PropertyChanged += (s, e) => OnPropertyChanged(nameof(Filter1));
            Filter2.PropertyChanged += (s, e) => OnPropertyChanged(nameof(Filter2));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public FilterCompositionLogicalOperator LogicalOperator
        {
            get => _logicalOperator;
            set
            {
                _logicalOperator = value;
                OnPropertyChanged(nameof(LogicalOperator));
            }
        }

        public OperatorValueFilterDescriptorBase Filter1 { get; } = new OperatorValueFilterDescriptorBase();

        public OperatorValueFilterDescriptorBase Filter2 { get; } = new OperatorValueFilterDescriptorBase();

        public bool IsActive => Filter1.IsActive || Filter2.IsActive;

        public void Clear()
        {
            Filter1.Clear();
            Filter2.Clear();
        }

        internal bool Matches(object value)
        {
            if (Filter1.IsActive && Filter2.IsActive)
            {
                return LogicalOperator == FilterCompositionLogicalOperator.And
                    ? Filter1.Matches(value) && Filter2.Matches(value)
                    : Filter1.Matches(value) || Filter2.Matches(value);
            }

            return Filter1.Matches(value) && Filter2.Matches(value);
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
