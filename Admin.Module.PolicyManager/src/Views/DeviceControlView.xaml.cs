/*
 * Code-behind for the device control page, which only loads its XAML-defined layout through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.Views
{
    public partial class DeviceControlView : UserControl
    {
        #region Ctor

        public DeviceControlView()
        {
            InitializeComponent();
        }

        #endregion
    }
}
