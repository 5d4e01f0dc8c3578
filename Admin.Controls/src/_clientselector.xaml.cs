/*
 * A user control whose constructor only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Controls
{
    public partial class ClientSelector : UserControl
    {
        public ClientSelector()
        {
            InitializeComponent();
        }
    }
}
