/*
 * Code-behind for the application control page; the constructor only loads the XAML-defined layout
 * through InitializeComponent, and no other logic is defined here.
 */
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using System.Windows;
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.Views
{
    public partial class ApplicationControlView : UserControl
    {
        #region Ctor

        public ApplicationControlView()
        {
            InitializeComponent();
        }

        #endregion
    }
}
