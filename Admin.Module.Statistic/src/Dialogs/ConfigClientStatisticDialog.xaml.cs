/*
 * Code-behind that only loads the client statistic configuration dialog's XAML through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Statistic.Dialogs
{
    /// <summary>
    /// Interaction logic for ConfigClientStatisticDialog.xaml
    /// </summary>
    public partial class ConfigClientStatisticDialog : UserControl
    {
        public ConfigClientStatisticDialog()
        {
            InitializeComponent();
        }
    }
}
