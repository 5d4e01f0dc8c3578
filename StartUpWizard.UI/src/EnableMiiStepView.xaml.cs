/*
 * Code-behind whose constructor only calls InitializeComponent to build the XAML-declared content.
 */
namespace Dalnolio.AntiVirus.Business.StartUpWizard.UI.Views
{
  public partial class EnableMiiStepView
  {
    public EnableMiiStepView()
    {
      InitializeComponent();
    }
  }
}
