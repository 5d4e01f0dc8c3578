/*
 * User control whose content is entirely XAML; the constructor calls InitializeComponent to build
 * it and adds nothing else.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Dialogs
{
    /// <summary>
    /// Interaction logic for MainServerDialogManager.xaml
    /// </summary>
    public partial class MainServerDialogManager : UserControl
    {
        public MainServerDialogManager()
        {
            InitializeComponent();
        }
    }
}
