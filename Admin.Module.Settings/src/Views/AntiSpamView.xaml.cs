/*
 * Code-behind for the anti-spam view; it only builds the XAML-defined content through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings.Views
{
    /// <summary>
    /// Interaction logic for AntiSpamView.xaml
    /// </summary>
    public partial class AntiSpamView : UserControl
    {
        public AntiSpamView()
        {
            InitializeComponent();
        }
    }
}
