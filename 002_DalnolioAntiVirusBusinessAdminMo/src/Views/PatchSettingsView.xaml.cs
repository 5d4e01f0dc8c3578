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
		/// The checkboxes bind Enabled and AllowReject on whatever DataContext this view receives.
		/// </summary>
		public PatchSettingsView()
		{
			InitializeComponent();
		}
	}
}
