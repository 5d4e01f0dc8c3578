/*
 * A plain content control whose static constructor makes WPF use the theme style keyed to its
 * type.
 */
using System.Windows;
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Controls
{
    public class UndefIcon : ContentControl
    {
        static UndefIcon()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(UndefIcon), new FrameworkPropertyMetadata(typeof(UndefIcon)));
        }
    }
}
