/*
 * Code-behind that does nothing beyond building the view's markup content in its constructor.
 */
namespace Dalnolio.AntiVirus.Business.StartUpWizard.UI.Views
{
  public partial class DefenseReportStepView
  {
    public DefenseReportStepView()
    {
      InitializeComponent();
    }
  }
}
