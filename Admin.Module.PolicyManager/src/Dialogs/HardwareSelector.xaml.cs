using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.Dialogs
{
    /// <summary>
    /// Lists the devices of the chosen machine; the selected device gives a device rule its ID.
    /// </summary>
    public partial class HardwareSelector : UserControl
    {
        public HardwareSelector()
        {
            InitializeComponent();
        }
    }
}
