/*
 * Code-behind whose constructor only loads this view's XAML-declared content via
 * InitializeComponent.
 */
namespace Dalnolio.AntiVirus.Business.StartUpWizard.UI.Views
{
  public partial class ActivateMonitorView
  {
    public ActivateMonitorView()
    {
      InitializeComponent();
    }
  }
}
