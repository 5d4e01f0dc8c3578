/*
 * A plain content control whose static constructor makes WPF use the default theme style keyed to
 * its own type.
 */
using System.Windows;
using System.Windows.Controls;


namespace Dalnolio.AntiVirus.Business.Admin.Controls
{
    public class ExclamationIcon : ContentControl
    {
        static ExclamationIcon()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ExclamationIcon), new FrameworkPropertyMetadata(typeof(ExclamationIcon)));
        }
    }
}
