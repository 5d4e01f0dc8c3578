/*
 * Holds one Exchange folder entry for binding. Only InUse raises a change notification; IsEnabled,
 * MachineName and Folder are plain auto-properties.
 */
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Jobs.ViewModels
{
	public class ExchangeFolderItemViewModel : ViewModelBase
	{
		private bool _inUse;

		public ExchangeFolderItemViewModel()
		{
			// New entries start unused and enabled. InUse is already false, so no notification
			// fires here.
			InUse = false;
			IsEnabled = true;
		}

		#region Properties

		public bool IsEnabled { get; set; }

		public bool InUse
		{
			get { return _inUse; }
			set
			{
				if (_inUse != value)
				{
					_inUse = value;
					NotifyPropertyChanged("InUse");
				}
			}
		}

		public string MachineName { get; set; }

		public string Folder { get; set; }

		#endregion
	}
}
