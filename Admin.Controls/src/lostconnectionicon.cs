/*
 * A plain content control whose static constructor makes WPF use the default theme style keyed to
 * its type.
 */
using System.Windows;
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Controls
{
    public class LostConnectionIcon : ContentControl
    {
        static LostConnectionIcon()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LostConnectionIcon), new FrameworkPropertyMetadata(typeof(LostConnectionIcon)));
        }
    }
}
