/*
 * A plain content control whose static constructor makes WPF use the theme style keyed to its
 * type.
 */
using System.Windows;
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Controls
{
    public class InfoIcon : ContentControl
    {
        static InfoIcon()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(InfoIcon), new FrameworkPropertyMetadata(typeof(InfoIcon)));
        }
    }
}
