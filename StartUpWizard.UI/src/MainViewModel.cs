/*
 * Top-level start-up view model whose Content is the main wizard, resolved from the container.
 * With a null container, Content stays null. Setting Content raises a change notification.
 */
namespace Dalnolio.AntiVirus.Business.StartUpWizard.UI.ViewModels
{
  using Core;
  using Core.Wpf;

  public class MainViewModel : ViewModelBase, IStartUpViewModel
  {
    #region Private Fields

    private ViewModelBase _content;

    #endregion Private Fields

    #region Public Constructors

    public MainViewModel(IWizardContainerService container)
    {
      Content = container?.Resolve<MainWizardViewModel>();
    }

    #endregion Public Constructors

    #region Public Properties

    public ViewModelBase Content
    {
      get => _content;
      set
      {
        _content = value;
        OnPropertyChanged(nameof(Content));
      }
    }

    #endregion Public Properties
  }
}
