/*
 * Shows a parsed anti-ransomware report and lets the user whitelist it. InitView stores the
 * report's ID and file name, parses the report, and fills FormattedString with either the parsed
 * text or a localized "malformed" message. The whitelist command is enabled only for a valid
 * parse, a positive ID and a non-empty hash. It sends the ID to the admin service and closes the
 * dialog when the call completes.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.Parsers;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.Resources;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.ViewModels
{
	[Export(typeof (IAntiRansomwareDetailsDialogViewModel))]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public class AntiRansomwareDetailsDialogViewModel : ViewDialogModelBase, IAntiRansomwareDetailsDialogViewModel
	{
		private readonly IAdminServiceProvider _adminService;

		private bool _hasValidRansomwareInfo;
		private IDParam _id;
		private string _hash;

		[ImportingConstructor]
		public AntiRansomwareDetailsDialogViewModel(IAdminServiceProvider adminService)
		{
			_adminService = adminService;

			// The predicate reads fields set by InitView, so it only becomes meaningful after
			// InitView has run.
			AddToWhitelistCommand = new DelegateCommand(OnAddToWhitelist, o => _hasValidRansomwareInfo && _id.ID > 0 && !string.IsNullOrEmpty(_hash));
			CancelCommand = new DelegateCommand(OnCancel);

			View = new Dialogs.AntiRansomwareDetailsDialog();
			View.DataContext = this;
		}

		public Control View { get; private set; }

        public void InitView(ReportItem report)
        {
            _id = report.IDParam;
            // The report's FileName field is kept as the hash; an empty value disables the
            // whitelist command.
            _hash = report.FileName;

            AntiRansomwareParser.AntiRansomData ransomwareData;
            // The parse result decides both the text shown and whether whitelisting is allowed.
            _hasValidRansomwareInfo = AntiRansomwareParser.Parse(report, out ransomwareData);
            FormattedString = _hasValidRansomwareInfo
                ? ransomwareData.ToString()
                : ResHelper<Res>.Get("AntiRansomwareDetailsDialog.ActionMalformed");

            // Tells bound controls to re-query the can-execute predicate now that the fields it
            // reads have changed.
            AddToWhitelistCommand.RaiseCanExecuteChanged();
        }

		public ICommand AddToWhitelistCommand
		{
			get;
			private set;
		}

		public ICommand CancelCommand
		{
			get;
			private set;
		}

		public string FormattedString
		{
			get { return GetValue<string>("FormattedString"); }
			set { SetValue("FormattedString", value); }
		}

		private void OnAddToWhitelist(object o)
		{
			// Uses a conversion from IDParam to IDsParam, since the service call takes the plural
			// parameter type.
			IDsParam ids = _id;
			_adminService.InvokeAsync<IDsParam>(c => c.BeginAddToAntiRansomwareWhitelist, c => c.EndAddToAntiRansomwareWhitelist, ids, () =>
			{
				// The close request is issued from the completion callback, after the whitelist
				// call has returned.
				RaiseCloseRequest(true);
			});
		}

		private void OnCancel(object obj)
		{
			RaiseCloseRequest(true);
		}
	}
}
