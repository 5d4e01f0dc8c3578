using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.Views
{
    /// <summary>
    /// The module tabs; a tab is shown while its module is visible for the selected node.
    /// </summary>
    public partial class ModuleSelector : UserControl
    {
        public ModuleSelector()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Puts the tab selection back on the given module, e.g. when a module change was refused.
        /// </summary>
        public void SetSelection(object module)
        {
            modules.SelectedItem = module;
        }
    }
}
