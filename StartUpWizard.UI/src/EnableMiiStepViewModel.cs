/*
 * Wizard step holding a flag that Next writes to the admin configuration service on a thread-pool
 * task while the caller waits. It also builds a text that lists the servers the setting affects.
 * Back is shown and enabled.
 */
using System.Collections.Generic;

namespace Dalnolio.AntiVirus.Business.StartUpWizard.UI.ViewModels
{
  using System;
  using System.Threading.Tasks;
  using Core;
  using Core.Wpf;
using View = Dalnolio.AntiVirus.Business.StartUpWizard.UI.Resources.Views;

  public class EnableMiiStepViewModel : WizardStepBaseViewModel
  {
    #region Private Fields

    private readonly IAdminConfigService _adminService;

    private bool _enableMii;

    #endregion Private Fields

    #region Public Constructors

    public EnableMiiStepViewModel(IAdminConfigService adminService)
    {
      _adminService = adminService;
    }

    #endregion Public Constructors

    #region Public Properties

    public bool EnableMii
    {
      get { return _enableMii; }
      set
      {
        _enableMii = value;
        OnPropertyChanged(nameof(EnableMii));
      }
    }

    public IEnumerable<string> ServerNames => _adminService.GetServerNames();

    /// <summary>
    /// Puts the label before the server names, which are joined by a comma and a space: servers A
    /// and B give the label followed by ": A, B". The names are fetched from the service again on
    /// every read.
    /// </summary>
    public string AffectedServersString =>
      $"{View.MiiAffectedServersText}: {String.Join(", ", ServerNames)}";

    #endregion Public Properties

    #region Public Methods

    public override bool BackCanExecute()
    {
      return true;
    }

    public override bool IsBackVisible()
    {
      return true;
    }

    public override bool IsNextVisible()
    {
      return true;
    }

    public override bool NextExecute()
    {
      Task.Run(() => { _adminService.SetMiiStatus(EnableMii); }).Wait();

      return base.NextExecute();
    }

    #endregion Public Methods
  }
}
