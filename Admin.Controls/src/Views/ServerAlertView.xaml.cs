/*
 * Code-behind for the server alert user control; it only loads the markup.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Views
{
    /// <summary>
    /// Interaktionslogik für ServerAlertView.xaml
    /// </summary>
    public partial class ServerAlertView : UserControl
    {
        public ServerAlertView()
        {
            InitializeComponent();
        }
    }
}
