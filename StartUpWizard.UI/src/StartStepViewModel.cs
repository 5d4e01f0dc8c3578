/*
 * First wizard step. It hides Back, gives Next and Cancel their own texts, and on Cancel tells the
 * service that the start was cancelled before the base step handles it.
 */
namespace Dalnolio.AntiVirus.Business.StartUpWizard.UI.ViewModels
{
  using System.Threading.Tasks;
  using Core;
  using Core.Wpf;
  using Resources;

  public class StartStepViewModel : WizardStepBaseViewModel
  {
    #region Private Fields

    private readonly IMmsDataService _service;

    #endregion Private Fields

    #region Public Constructors

    /// <summary>
    /// Starts the reminder call on the thread pool without awaiting it, so construction does not
    /// wait for it to finish.
    /// </summary>
    public StartStepViewModel(IMmsDataService service)
    {
      _service = service;
      
      // Set a context-reminder so that the complete wizard can be restarted later
      Task.Run(() => _service.SetReminderAsync());
    }

    #endregion Public Constructors

    #region Public Methods

    public override bool CancelExecute()
    {
      _service.WizardCancelStart();
      return base.CancelExecute();
    }

    public override string GetCustomCancelCommandText()
    {
      return Views.btnStep2Cancel;
    }

    public override string GetCustomNextCommandText()
    {
      return Views.btnStep2Next;
    }

    public override bool IsBackVisible()
    {
      return false;
    }

    #endregion Public Methods
  }
}
