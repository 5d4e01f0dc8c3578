using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.Views
{
    public partial class DefaultView : UserControl
    {
        #region Ctor

        /// <summary>
        /// The list of policy pages above the region that PolicyManagerViewController fills.
        /// </summary>
        public DefaultView()
        {
            InitializeComponent();
        }
        #endregion
    }
}
