using System.Windows;
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Controls
{
    /// <summary>
    /// Visual element that displays a conflict icon
    /// </summary>
    public class ConflictIcon : ContentControl
    {
        /// <summary>
        /// static constructor, overrides styles
        /// </summary>
        static ConflictIcon()
        {
            // WPF looks up the default style keyed by ConflictIcon instead of ContentControl's.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ConflictIcon),
                new FrameworkPropertyMetadata(typeof(ConflictIcon)));
        }
    }
}
