using System.Collections.Generic;
using System.Linq;
using Telerik.Windows.Data;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Statistic.Helper
{
    /// <summary>
    /// The footer of a state column: how many rows hold true. False and null (not applicable) are
    /// not counted.
    /// </summary>
    public class CountTrueValuesFunction : AggregateFunction
    {
        public override object Calculate(IEnumerable<object> values)
        {
            return values.Count(value => value is bool && (bool) value);
        }
    }
}
