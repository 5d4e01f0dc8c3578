/*
 * Code-behind whose constructor loads the view's XAML content; it holds no other logic.
 */
namespace Dalnolio.AntiVirus.Business.StartUpWizard.UI.Views
{
  public partial class LaterView
  {
    public LaterView()
    {
      InitializeComponent();
    }
  }
}
