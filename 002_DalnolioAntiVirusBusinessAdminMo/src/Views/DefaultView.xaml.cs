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
		/// Placeholder view whose markup holds only an empty Grid.
		/// </summary>
		public DefaultView()
		{
			InitializeComponent();
		}
	}
}
