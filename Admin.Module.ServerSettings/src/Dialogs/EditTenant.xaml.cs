/*
 * A user control that only loads its XAML markup and adds no code of its own.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Dialogs
{
    /// <summary>
    /// Interaction logic for EditTenant.xaml
    /// </summary>
    public partial class EditTenant : UserControl
    {
        public EditTenant()
        {
            // Builds the elements declared in the markup; without this call the control stays
            // empty.
            InitializeComponent();
        }
    }
}
