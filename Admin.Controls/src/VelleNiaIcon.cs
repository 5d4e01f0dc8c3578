/*
 * A plain content control whose static constructor makes WPF use the default theme style keyed to
 * its type.
 */
using System.Windows;
using System.Windows.Controls;


namespace Dalnolio.AntiVirus.Business.Admin.Controls
{
    public class VelleNiaIcon : ContentControl
    {
        static VelleNiaIcon()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VelleNiaIcon), new FrameworkPropertyMetadata(typeof(VelleNiaIcon)));
        }
    }
}
