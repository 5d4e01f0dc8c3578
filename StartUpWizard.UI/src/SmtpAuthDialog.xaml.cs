namespace Dalnolio.AntiVirus.Business.StartUpWizard.UI.Views
{
  using System.Windows;
  using ViewModels;

  public partial class SmtpAuthDialog
  {
    public SmtpAuthDialog()
    {
      InitializeComponent();
    }

    private void OkButton_Click(object sender, RoutedEventArgs e)
    {
      DialogResult = true;
    }

    private void CancelButton_Click(object sender, RoutedEventArgs e)
    {
      DialogResult = false;
    }

    /// <summary>
    /// A PasswordBox does not bind its password, so it is handed to the view model here.
    /// </summary>
    private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
    {
      if (DataContext is SmtpAuthDialogViewModel viewModel)
      {
        viewModel.UserPassword = PasswordBox.Password;
      }
    }
  }
}
