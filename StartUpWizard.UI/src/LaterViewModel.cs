/*
 * Step with Back hidden and disabled and Next hidden, so its Cancel button, with its own text, is
 * the only one left.
 */
namespace Dalnolio.AntiVirus.Business.StartUpWizard.UI.ViewModels
{
  using Core;
  using Core.Wpf;
  using Resources;

  public class LaterViewModel : WizardStepBaseViewModel
  {
    #region Public Methods

    public override bool BackCanExecute()
    {
      return false;
    }

    public override string GetCustomCancelCommandText()
    {
      return Views.StepLaterCancel;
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
