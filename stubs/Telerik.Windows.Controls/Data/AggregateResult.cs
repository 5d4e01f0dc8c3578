// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
namespace Telerik.Windows.Data
{
    /// <summary>
    /// The value of an aggregate function, and that value formatted by its ResultFormatString.
    /// </summary>
    public class AggregateResult
    {
        public AggregateResult(object value, AggregateFunction function)
        {
            Value = value;
            FunctionName = function.FunctionName;
            FormattedValue = string.IsNullOrEmpty(function.ResultFormatString)
                ? value
                : string.Format(function.ResultFormatString, value);
        }

        public object Value { get; }

        public string FunctionName { get; }

        public object FormattedValue { get; }
    }
}
