using System.Windows;
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Patching.Views
{
	/// <summary>
	/// Interaction logic for PatchSettingsView.xaml
	/// </summary>
	public partial class PatchSettingsView : UserControl
	{
		/// <summary>
		/// The checkboxes bind the patch management and reject options of the view model's Settings.
		/// </summary>
		public PatchSettingsView()
		{
			InitializeComponent();
		}
	}
}
