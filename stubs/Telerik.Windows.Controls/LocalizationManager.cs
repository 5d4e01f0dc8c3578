// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.Resources;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// Where the controls read their own texts from. The stand-in only keeps the manager it is given.
    /// </summary>
    public class LocalizationManager
    {
        public static LocalizationManager Manager { get; set; }

        public ResourceManager ResourceManager { get; set; }
    }
}
