/*
 * Backs a dialog that asks for a backup type, which defaults to Full, and records how the user
 * closed it. Each of the three commands sets its flag and then requests closing with true. Because
 * the close result is the same in every case, callers tell a cancel apart through Cancel, not
 * through that result. They read UseForAll to learn whether the choice applies to all.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Jobs.Dialogs;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabBackupjob;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Jobs.ViewModels
{
	[Export(typeof(ISelectBackupTypeDialogViewModel))]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public class SelectBackupTypeDialogViewModel : ViewDialogModelBase, ISelectBackupTypeDialogViewModel, IDialogViewModel
	{
		public Control View { get; private set; }
		public bool UseForAll { get; set; }
		public bool Cancel { get; private set; }

		public DelegateCommand OKCommand { get; private set; }
		public DelegateCommand CancelCommand { get; private set; }
		public DelegateCommand UseForAllCommand { get; private set; }
		public Type Type
		{
			get { return GetValue(nameof(Type), Type.Full); }
			set { SetValue(nameof(Type), value); }
		}

		public SelectBackupTypeDialogViewModel()
		{
			OKCommand = new DelegateCommand(OnOK);
			CancelCommand = new DelegateCommand(OnCancel);
			UseForAllCommand = new DelegateCommand(OnUseForAll);

			View = new SelectBackupTypeDialog();
			(View).DataContext = this;
		}

		private void OnOK(object obj)
		{
			// Clears any UseForAll value set earlier, so closing with OK always means the choice
			// is not for all.
			UseForAll = false;
			RaiseCloseRequest(true);
		}

		private void OnUseForAll(object obj)
		{
			// Same close request as OK; only this flag tells the two buttons apart.
			UseForAll = true;
			RaiseCloseRequest(true);
		}

		private void OnCancel(object obj)
		{
			// Cancel leaves UseForAll and Type as they were, so callers must check this flag
			// first.
			Cancel = true;
			RaiseCloseRequest(true);
		}
	}
}
