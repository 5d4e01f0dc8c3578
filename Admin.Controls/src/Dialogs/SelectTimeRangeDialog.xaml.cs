/*
 * Time range selection control; the XAML defines it, and the constructor only loads that markup.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Dialogs
{
    /// <summary>
    /// Interaction logic for SelectTimeRangeDialog.xaml
    /// </summary>
    public partial class SelectTimeRangeDialog : UserControl
    {
        public SelectTimeRangeDialog()
        {
            InitializeComponent();
        }
    }
}
