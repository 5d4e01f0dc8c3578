// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
namespace Telerik.Windows.Data
{
    /// <summary>
    /// A group of data items sharing Key.
    /// </summary>
    public interface IGroup
    {
        object Key { get; }
    }
}
