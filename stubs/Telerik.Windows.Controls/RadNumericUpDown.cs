// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.Windows.Controls.Primitives;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// A number input; its value is RangeBase.Value.
    /// </summary>
    public class RadNumericUpDown : RangeBase
    {
    }
}
