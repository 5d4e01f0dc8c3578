// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System;

namespace Telerik.Windows.Controls
{
    public class GridViewGroupedEventArgs : EventArgs
    {
    }
}
