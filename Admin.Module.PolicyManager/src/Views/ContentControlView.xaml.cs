/*
 * Code-behind for the content control page, which only loads its XAML-defined layout through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.Views
{
    public partial class ContentControlView : UserControl
    {
        #region Ctor

        public ContentControlView()
        {
            InitializeComponent();
        }
        #endregion
    }
}
