/*
 * Code-behind for a WPF user control that loads its XAML layout, moves focus to the element named
 * tb on a button click, and starts a process for clicked hyperlinks.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Dialogs
{
    /// <summary>
    /// Interaction logic for ClientSetupAgentDialog.xaml
    /// </summary>
    public partial class ClientSetupAgentDialog : UserControl
    {
        public ClientSetupAgentDialog()
        {
            this.InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            tb.Focus();
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                // The returned Process, if any, is disposed at once, and any failure to start is
                // ignored.
                using (Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri)))
                { }
            }
            catch
            {
            }
        }
    }
}
