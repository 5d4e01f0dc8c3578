/*
 * Supplies the data context for a dialog that shows one message: the constructor creates the
 * dialog view and binds it to this instance, and Init stores the MessageItemViewModel the view
 * displays.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls.Behaviors;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Clients.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Module.Clients.Resources;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Clients.ViewModels
{
  /// <summary>
  /// ShowMessageDialogViewModel class for showing a message in a dialog.
  /// </summary>
  [Export(typeof(IShowMessageDialogViewModel))]
  [PartCreationPolicy(CreationPolicy.NonShared)]
  public class ShowMessageDialogViewModel : ViewModel, IShowMessageDialogViewModel
  {
    public Control View { get; set; }

    public MessageItemViewModel Message
    {
      get { return GetValue<MessageItemViewModel>(); }
      // With a private setter, outside code can change the message only through Init.
      private set { SetValue<MessageItemViewModel>(value); }
    }

    public ShowMessageDialogViewModel()
    {
      View = new ShowMessageDialog();
      View.DataContext = this;
    }

    public void Init(MessageItemViewModel message)
    {
      Message = message;
    }
  }
}
