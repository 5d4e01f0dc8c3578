// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// Holds a small and a large form of its content; the stand-in shows the large one.
    /// </summary>
    public class RadFluidContentControl : ContentControl
    {
        public object SmallContent { get; set; }

        public object LargeContent
        {
            get { return Content; }
            set { Content = value; }
        }
    }
}
