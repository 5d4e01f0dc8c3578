/*
 * Code-behind for the messages view; it only loads its XAML.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Clients.Views
{
  public partial class MessagesView : UserControl
  {
    public MessagesView()
    {
      InitializeComponent();
    }
  }
}
