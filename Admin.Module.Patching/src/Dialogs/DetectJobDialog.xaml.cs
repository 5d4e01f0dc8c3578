/*
 * Code-behind of the detect job dialog; the constructor just loads the control's XAML layout and
 * holds no logic.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Patching.Dialogs
{
    /// <summary>
    /// Interaction logic for DetectJobDialog.xaml
    /// </summary>
    public partial class DetectJobDialog : UserControl
    {
        public DetectJobDialog()
        {
            InitializeComponent();
        }
    }
}
