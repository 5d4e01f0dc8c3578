/*
 * Code-behind for a WPF user control that loads its XAML layout and starts a process for each
 * clicked hyperlink's address.
 */
using System.Diagnostics;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Dialogs
{
    /// <summary>
    /// Interaction logic for YesNoSaveDialog.xaml
    /// </summary>
    public partial class YesNoSaveDialog : UserControl
    {
        public YesNoSaveDialog()
        {
            this.InitializeComponent();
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
