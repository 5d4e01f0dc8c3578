using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.Views
{
    public partial class DefaultView : UserControl
    {
        #region Ctor

        /// <summary>
        /// Its layout holds only an empty grid, so there is nothing else to set up.
        /// </summary>
        public DefaultView()
        {
            InitializeComponent();
        }
        #endregion
    }
}
