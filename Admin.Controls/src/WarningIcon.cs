/*
 * A plain content control whose static constructor makes WPF use the default theme style keyed to
 * its type.
 */
using System.Windows;
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Controls
{
    public class WarningIcon : ContentControl
    {
        static WarningIcon()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(WarningIcon), new FrameworkPropertyMetadata(typeof(WarningIcon)));
        }
    }
}
