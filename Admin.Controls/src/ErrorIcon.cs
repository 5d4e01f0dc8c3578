using System.Windows;
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Controls
{
    /// <summary>
    /// Visual element that displays a error icon
    /// </summary>
    public class ErrorIcon : System.Windows.Controls.ContentControl
    {
        /// <summary>
        /// static constructor, overrides styles
        /// </summary>
        static ErrorIcon()
        {
            // WPF looks up the default style keyed by ErrorIcon instead of ContentControl's.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ErrorIcon),
                new FrameworkPropertyMetadata(typeof(ErrorIcon)));
        }
    }
}
