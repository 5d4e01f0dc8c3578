/*
 * Column chooser control whose markup is defined in XAML; the constructor's InitializeComponent
 * call builds it and nothing else runs.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Dialogs
{
    /// <summary>
    /// Interaction logic for ChooseColumnDialog.xaml
    /// </summary>
    public partial class ChooseColumnDialog : UserControl
    {
        public ChooseColumnDialog()
        {
            InitializeComponent();
        }
    }
}
