/*
 * Code-behind of the window whose constructor only builds its XAML-declared content and nothing
 * else.
 */
namespace Dalnolio.AntiVirus.Business.StartUpWizard.UI.Views
{
  public partial class MainWindow
  {
    public MainWindow()
    {
      InitializeComponent();
    }
  }
}
