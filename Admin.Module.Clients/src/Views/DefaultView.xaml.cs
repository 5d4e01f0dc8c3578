/*
 * Code-behind for the default clients view; it only loads its XAML.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Clients.Views
{
  public partial class DefaultView : UserControl
  {
    public DefaultView()
    {
      InitializeComponent();
    }
  }
}
