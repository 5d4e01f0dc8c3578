/*
 * Code-behind that only builds the view's XAML-declared content when it is constructed.
 */
namespace Dalnolio.AntiVirus.Business.StartUpWizard.UI.Views
{
  public partial class EndStepView
  {
    public EndStepView()
    {
      InitializeComponent();
    }
  }
}
