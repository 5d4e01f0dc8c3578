// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
namespace Telerik.Windows.Controls
{
    /// <summary>
    /// How a GridViewLength reads its value: sized by its content (Auto), or in pixels.
    /// </summary>
    public enum GridViewLengthUnitType
    {
        Auto,
        Pixel
    }
}
