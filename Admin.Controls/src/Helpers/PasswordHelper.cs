using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading.Tasks;

using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Helpers
{
	/// <summary>
	/// Implements password methods.
	/// </summary>
	[Export(typeof(PasswordHelper))]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public sealed class PasswordHelper
	{
		private IUIVisualizerService _uiVisualizer;
		private bool _dlgResult;
		/// <summary>
		/// Kept across the dialog so the caller can read Password and DlgResult after the tasks
		/// have run. A cancel leaves the previous password in place.
		/// </summary>
		private string _password = string.Empty;

		/// <summary>
		/// Initializes a new instance of the PasswordHelper class.
		/// </summary>
		/// <param name="uiVisualizer">An instance of IUIVisualizerService is used.</param>
		[ImportingConstructor]
		public PasswordHelper(IUIVisualizerService uiVisualizer)
		{
			_uiVisualizer = uiVisualizer;
		}

		/// <summary>
		/// Gets the password.
		/// </summary>
		public string Password => _password;

	    /// <summary>
		/// Gets the result of the password dialog.
		/// </summary>
		public bool DlgResult => _dlgResult;

	    /// <summary>
		/// Gets a taks for showing the password dialog.
		/// </summary>
		/// <param name="parent">The parent of the dialog.</param>
		/// <param name="title">The title of the dialog.</param>
		/// <param name="infoText">The information text.</param>
		/// <param name="passwordOptions">The password options.</param>
		/// <param name="maxPasswordLength">The maximum password length.</param>
		/// <param name="allowDigitsOnly">Allow the user to enter only digits.</param>
		/// <returns>A task for showing the password dialog.</returns>
		public IEnumerable<Task> ShowPasswordDialogTask(object parent, string title, string infoText, PasswordOptions passwordOptions, int maxPasswordLength, bool allowDigitsOnly = false)
        {
            // The dialog is shown again only when the user declines removing the password
            // protection.
            bool showAgain = true;
            while (showAgain)
            {
                showAgain = false;
                yield return _uiVisualizer.ShowDialogModel<IPasswordDialogViewModel>(parent, new DialogOptions
                {
                    Title = title,
                    Init = o =>
                    {
                        // A view model that is not this concrete type is not initialized.
                        var vm = o as PasswordDialogViewModel;
                        vm?.Init(infoText, passwordOptions, maxPasswordLength, allowDigitsOnly);
                    },
                    Click = (o, b) =>
                    {
                        if (b.IsCommit())
                        {
                            var viewModel = o as PasswordDialogViewModel;
                            // Returning false keeps the dialog open until the input is valid.
                            if (!viewModel.IsValid())
                                return false;
                            _password = viewModel.Password;
                            _dlgResult = true;
                        }
                        else
                        {
                            // _password is not cleared here, so callers must check DlgResult
                            // before using Password.
                            _dlgResult = false;
						}
                        return true;
                    }
                });

                //Ask the user if the password protection should really be removed
                if (_dlgResult && (passwordOptions & PasswordOptions.ShowMsgRemovePasswordprotection) != 0 && string.IsNullOrEmpty(_password))
                {
               
                    // Answering No shows the password dialog again; Yes accepts the empty
                    // password. The flag is read only after this task has completed.
                    yield return _uiVisualizer.ShowYesNo(ResHelper<Res>.Get("PasswordDialog.msgRemovePasswordprotection"), CustomDialogIcons.Warning, (r) =>
                    {
                        if (r == CustomDialogResults.No)
                        {
                            showAgain = true;
                        }
                    });
                }
            }            
		}
	}
}
