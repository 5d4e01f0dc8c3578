/*
 * Code-behind whose constructor only builds the view's XAML-declared content through
 * InitializeComponent.
 */
namespace Dalnolio.AntiVirus.Business.StartUpWizard.UI.Views
{
  public partial class ActivateAdminView
  {
    public ActivateAdminView()
    {
      InitializeComponent();
    }
  }
}
