namespace Dalnolio.AntiVirus.Business.StartUpWizard.UI.Views
{
  using System.Windows;
  using ViewModels;

  public partial class LoginStepView
  {
    public LoginStepView()
    {
      InitializeComponent();
    }

    /// <summary>
    /// A PasswordBox does not bind its password, so it is handed to the view model here.
    /// </summary>
    private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
    {
      if (DataContext is LoginStepViewModel viewModel)
      {
        viewModel.Password = PasswordBox.Password;
      }
    }
  }
}
