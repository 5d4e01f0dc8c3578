/*
 * Final step with Back hidden and disabled and Next hidden, leaving only Cancel with its own text.
 * The main wizard never turns Cancel here into a close step.
 */
namespace Dalnolio.AntiVirus.Business.StartUpWizard.UI.ViewModels
{
  using Core;
  using Core.Wpf;
  using Resources;

  public class EndStepViewModel : WizardStepBaseViewModel
  {
    #region Public Methods

    public override bool BackCanExecute()
    {
      return false;
    }

    public override string GetCustomCancelCommandText()
    {
      return Views.StepEndBtnCancel;
    }

    public override bool IsBackVisible()
    {
      return false;
    }

    public override bool IsNextVisible()
    {
      return false;
    }

    #endregion Public Methods
  }
}
