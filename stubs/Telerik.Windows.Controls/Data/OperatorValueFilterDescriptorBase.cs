// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System;
using System.ComponentModel;

namespace Telerik.Windows.Data
{
    /// <summary>
    /// Compares a value with Value by Operator. It is active once Value is set; UnsetValue marks
    /// it as not set.
    /// </summary>
    public class OperatorValueFilterDescriptorBase : INotifyPropertyChanged
    {
        public static readonly object UnsetValue = new object();

        private FilterOperator _operator = FilterOperator.IsEqualTo;
        private object _value = UnsetValue;
        private bool _isCaseSensitive;

        public event PropertyChangedEventHandler PropertyChanged;

        public FilterOperator Operator
        {
            get => _operator;
            set
            {
                _operator = value;
                OnPropertyChanged(nameof(Operator));
            }
        }

        public object Value
        {
            get => _value;
            set
            {
                _value = value;
                OnPropertyChanged(nameof(Value));
            }
        }

        public bool IsCaseSensitive
        {
            get => _isCaseSensitive;
            set
            {
                _isCaseSensitive = value;
                OnPropertyChanged(nameof(IsCaseSensitive));
            }
        }

        public bool IsActive => _value != UnsetValue;

        public void Clear()
        {
            Value = UnsetValue;
        }

        /// <summary>
        /// Whether value passes this filter; an inactive filter passes everything.
        /// </summary>
        public bool Matches(object value)
        {
            if (!IsActive)
            {
                return true;
            }

            var comparison = IsCaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            var text = value?.ToString() ?? string.Empty;
            var filterText = _value?.ToString() ?? string.Empty;
            switch (_operator)
            {
                case FilterOperator.IsNull:
                    return value == null;
                case FilterOperator.IsNotNull:
                    return value != null;
                case FilterOperator.IsEmpty:
                    return text.Length == 0;
                case FilterOperator.IsNotEmpty:
                    return text.Length > 0;
                case FilterOperator.StartsWith:
                    return text.StartsWith(filterText, comparison);
                case FilterOperator.EndsWith:
                    return text.EndsWith(filterText, comparison);
                case FilterOperator.Contains:
                    return text.IndexOf(filterText, comparison) >= 0;
                case FilterOperator.DoesNotContain:
                    return text.IndexOf(filterText, comparison) < 0;
                case FilterOperator.IsEqualTo:
                    return Compare(value, comparison) == 0;
                case FilterOperator.IsNotEqualTo:
                    return Compare(value, comparison) != 0;
                case FilterOperator.IsLessThan:
                    return Compare(value, comparison) < 0;
                case FilterOperator.IsLessThanOrEqualTo:
                    return Compare(value, comparison) <= 0;
                case FilterOperator.IsGreaterThan:
                    return Compare(value, comparison) > 0;
                case FilterOperator.IsGreaterThanOrEqualTo:
                    return Compare(value, comparison) >= 0;
                // Any operator without a case above lets every value pass in this stub, while
                // Telerik gives operators such as IsContainedIn a real test.
                default:
                    return true;
            }
        }

        private int Compare(object value, StringComparison comparison)
        {
            if (value is IComparable comparable && _value != null && value.GetType() == _value.GetType())
            {
                return comparable.CompareTo(_value);
            }

            return string.Compare(value?.ToString(), _value?.ToString(), comparison);
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
