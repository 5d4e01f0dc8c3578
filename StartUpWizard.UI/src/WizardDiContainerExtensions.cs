namespace Dalnolio.AntiVirus.Business.StartUpWizard.UI
{
  using Core;
  using ViewModels;

  public static class WizardDiContainerExtensions
  {
    public static WizardDiContainer AddDialogService(this WizardDiContainer container)
    {
      if (container == null) return null;

      container.RegisterSingleton<IDialogService, DialogService>();

      return container;
    }

    /// <summary>
    /// Registers the workflow and the view models; the services the steps need are registered by
    /// the caller.
    /// </summary>
    public static WizardDiContainer AddWizardUi(this WizardDiContainer container)
    {
      if (container == null) return null;

      container.RegisterSingleton<IWizardWorkflow, WizardWorkflow>();
      container.RegisterTransient<IStartUpViewModel, MainViewModel>();
      container.RegisterTransient<MainWizardViewModel>();
      container.RegisterTransient<StartStepViewModel>();
      container.RegisterTransient<LoginStepViewModel>();
      container.RegisterTransient<ActivateAdminViewModel>();
      container.RegisterTransient<ActivateMonitorViewModel>();
      container.RegisterTransient<EnableMiiStepViewModel>();
      container.RegisterTransient<LaterViewModel>();
      container.RegisterTransient<EndStepViewModel>();
      container.RegisterTransient<DefenseReportStepViewModel>();
      // One instance, so the dialog shows the view model whose OK and Cancel the step has set.
      container.RegisterSingleton<SmtpAuthDialogViewModel, SmtpAuthDialogViewModel>();

      return container;
    }
  }
}
