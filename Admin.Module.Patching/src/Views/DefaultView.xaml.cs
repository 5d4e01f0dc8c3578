using System.Windows;
using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Models;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Patching.Views
{
	/// <summary>
	/// Interaction logic for DefaultView.xaml
	/// </summary>
	public partial class DefaultView : UserControl
	{
		/// <summary>
		/// The list of patching pages above the region that PatchingViewController fills.
		/// </summary>
		public DefaultView()
		{
			InitializeComponent();
		}
	}
}
