/*
 * Backs a dialog for sending a text message to client machines picked in an embedded client
 * selector. The constructor takes the selector's view, registers the selection and user-name
 * rules, and creates its own view bound to itself. Init starts loading the selector and seeds the
 * text fields. Validate checks the message, the selection and the user name together. SendMessage
 * submits the message with the currently selected netgroup IDs through the admin service, handing
 * over a callback that runs the caller's optional action.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using System;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Controls.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabClientmessage;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
   /// <summary>
   /// NonShared makes MEF create a fresh instance, with its own view and selector, for each import.
   /// </summary>
   [Export(typeof(INewMessageDialogViewModel))]
   [PartCreationPolicy(CreationPolicy.NonShared)]
   public class NewMessageDialogViewModel : ValidationViewModel, INewMessageDialogViewModel
   {
      #region fields

      private IAdminServiceProvider _adminService;
      private IUISyncContext _uISync;

      #endregion // fields

      #region public properties

      public Control View { get; private set; }

      [LocalizableRequired(typeof(Res), "Common.FieldMayNotBeEmpty")]
      public string MessageText
      {
         get { return GetValue( "MessageText", string.Empty ); }
         set { SetValue( "MessageText", value ); }
      }

      [Rule(typeof(Res), "NewMessageDialog.UserInfo")]
      public string UserName
      {
         get { return GetValue( "UserName", string.Empty ); }
         set { SetValue( "UserName", value ); }
      }

      /// <summary>
      /// Null when CSView is not a ClientSelector or its DataContext is not a
      /// ClientSelectorViewModel; otherwise the selection is read on every access, so SendMessage
      /// sends whatever is selected at call time.
      /// </summary>
      public IDsParam SelectedMachines => (CSView as ClientSelector)?.DataContext is ClientSelectorViewModel vm ? vm.SelectedNetgroupIDs : null;

      [Rule( typeof(Res), "Common.WarningSelectClient" )]
      public Control CSView { get; private set; }

      #endregion // public properties

      #region ctor

      [ImportingConstructor]
      public NewMessageDialogViewModel(IAdminServiceProvider adminService, IUISyncContext uiSync, IClientSelectorViewModel csViewModel)
      {
         CSView = csViewModel.View;
         _adminService = adminService;
         _uISync = uiSync;

         // The selector passes only when at least one netgroup is selected.
         AddRule("CSView", new ValidateRule(() => SelectedMachines.ExtendedCount() > 0));
         AddRule("UserName", new ValidateRule(() => string.IsNullOrEmpty(UserName) || UserName.Contains("@") || UserName.Contains("\\")));

         View = new NewMessageDialog();
         View.DataContext = this;
      }

      #endregion

      #region public methods

      public bool Validate()
      {
         return base.Validate("MessageText", "CSView", "UserName");
      }

      public void Init(IDsParam netgroupIds, string message = "", string userName = "")
      {
         // The selector's initialisation task, built from netgroupIds and
         // ClientSelectorViewModel.WindowsNodes, is handed to the admin service to run
         // asynchronously, so the selection may still be loading when Init returns.
         _adminService.InvokeAsync(((CSView as ClientSelector)?.DataContext as ClientSelectorViewModel)?.InitTask(netgroupIds, ClientSelectorViewModel.WindowsNodes, null, false));
         MessageText = message;
         UserName = userName;

         IsDirtyValidation = false;
      }

      public void SendMessage( MessageType type = MessageType.MESSAGE_TYPE_CHAT, Action a = null, int? reportID = null)
      {
         _adminService.InvokeAsync(
                                 c => c.BeginAddClientMessage,
                                 c => c.EndAddClientMessage,
                                 new ItemPair<Database.Infrastructure.Clientmessage.ClientMessageParam, IDsParam>( 
                                    new Database.Infrastructure.Clientmessage.ClientMessageParam( MessageText, UserName, reportID, type),
                                    SelectedMachines), 
                                 () =>
                                 {
                                    a?.Invoke();
                                 } );
      }

      #endregion
   }
}
