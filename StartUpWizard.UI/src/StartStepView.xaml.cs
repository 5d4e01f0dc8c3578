/*
 * Code-behind that builds the view's XAML-declared content in its constructor and adds no
 * behaviour.
 */
namespace Dalnolio.AntiVirus.Business.StartUpWizard.UI.Views
{
  public partial class StartStepView
  {
    public StartStepView()
    {
      InitializeComponent();
    }
  }
}
