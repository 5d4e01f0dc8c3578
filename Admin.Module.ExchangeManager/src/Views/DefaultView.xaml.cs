/*
 * Code-behind for a WPF user control whose constructor only loads the control's XAML markup.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ExchangeManager.Views
{
    /// <summary>
    /// Interaction logic for DefaultView.xaml
    /// </summary>
    public partial class DefaultView : UserControl
    {
        public DefaultView()
        {
            // Without this call the XAML-defined content is never built, leaving the control
            // empty.
            InitializeComponent();
        }
    }
}
