/*
 * Code-behind of the anti-spam settings view; the constructor only builds the controls declared in
 * its XAML.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ExchangeManager.Views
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
