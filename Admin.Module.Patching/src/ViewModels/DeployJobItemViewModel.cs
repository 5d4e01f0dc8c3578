/*
 * Wraps one deploy job item for binding. Each property reads and writes the wrapped item directly
 * and raises a change notification only when a set changes the stored value. The item comes from
 * the constructor and can be swapped through DeployJobItem; the pass-through properties always
 * read the current item, so a null item makes them throw. ResultString is derived from State and
 * Result, so setting either of those also notifies ResultString.
 */
using System;
using System.Text;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabPpxdeployjob;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Patching.ViewModels
{
	public class DeployJobItemViewModel : ViewModel
	{
		private DeployJobItem _deployJobItem;

		public DeployJobItem DeployJobItem
		{
			get { return _deployJobItem; }
			set
			{
				// Only DeployJobItem is named in this notification; the pass-through properties
				// such as MachineName are not notified when the item is swapped.
				if (_deployJobItem != value)
				{
					_deployJobItem = value;
					this.NotifyPropertyChanged("DeployJobItem");
				}
			}
		}

		public string DeployFlags
		{
			get { return _deployJobItem.DeployFlags; }
			set
			{
				if (_deployJobItem.DeployFlags != value)
				{
					_deployJobItem.DeployFlags = value;
					this.NotifyPropertyChanged("DeployFlags");
				}
			}
		}

		public string MachineName
		{
			get { return _deployJobItem.MachineName; }
			set
			{
				if (_deployJobItem.MachineName != value)
				{
					_deployJobItem.MachineName = value;
					this.NotifyPropertyChanged("MachineName");
				}
			}
		}

		public string PatchTitle
		{
			get { return _deployJobItem.PatchTitle; }
			set
			{
				if (_deployJobItem.PatchTitle != value)
				{
					_deployJobItem.PatchTitle = value;
					this.NotifyPropertyChanged("PatchTitle");
				}
			}
		}

		public DateTime? Date
		{
			get { return _deployJobItem.Date; }
			set
			{
				if (_deployJobItem.Date != value)
				{
					_deployJobItem.Date = value;
					this.NotifyPropertyChanged("Date");
				}
			}
		}

		public string ErrorDescription
		{
			get { return _deployJobItem.ErrorDescription; }
			set
			{
				if (_deployJobItem.ErrorDescription != value)
				{
					_deployJobItem.ErrorDescription = value;
					this.NotifyPropertyChanged("ErrorDescription");
				}
			}
		}

		public int ID
		{
			get { return _deployJobItem.ID; }
			set
			{
				if (_deployJobItem.ID != value)
				{
					_deployJobItem.ID = value;
					this.NotifyPropertyChanged("ID");
				}
			}
		}

		/// <summary>
		/// IDParam has no setter, so unlike ID and PlsID it can only be changed on the wrapped item
		/// itself.
		/// </summary>
		public IDParam IDParam
		{
			get { return _deployJobItem.IDParam; }
		}

		public int PlsID
		{
			get { return _deployJobItem.PlsID; }
			set
			{
				if (_deployJobItem.PlsID != value)
				{
					_deployJobItem.PlsID = value;
					this.NotifyPropertyChanged("PlsID");
				}
			}
		}

		public Result Result
		{
			get { return _deployJobItem.Result; }
			set
			{
				if (_deployJobItem.Result != value)
				{
					_deployJobItem.Result = value;
					// ResultString is named too because it shows the converted Result whenever
					// State is Finished.
					this.NotifyPropertyChanged("Result", "ResultString");
				}
			}
		}

		public State State
		{
			get { return _deployJobItem.State; }
			set
			{
				if (_deployJobItem.State != value)
				{
					_deployJobItem.State = value;
					// State selects the branch ResultString takes, so a state change can alter
					// that text even when Result stays the same.
					this.NotifyPropertyChanged("State", "ResultString");
				}
			}
		}

		public string ResultString
		{
			get
			{
				// Only three states give text: Finished converts Result through the converter,
				// while Aborted and ClientPreparesFinishing give fixed resource strings. Any other
				// state yields null.
				switch (this.State)
				{
					case State.Finished:
						return Controls.Converters.DeployJobToStringConverter.Convert(this.Result);
					case State.Aborted:
						return Controls.Helpers.ResHelper<Controls.Resources.Res>.Get("Common.Aborted");
					case State.ClientPreparesFinishing:
						return Controls.Helpers.ResHelper<Resources.Res>.Get("Common.WaitForClient");
					default:
						return null;
				}
			}
		}

		public string ServerName
		{
			get { return _deployJobItem.ServerName; }
			set
			{
				if (_deployJobItem.ServerName != value)
				{
					_deployJobItem.ServerName = value;
					this.NotifyPropertyChanged("ServerName");
				}
			}
		}

		public DeployJobItemViewModel(DeployJobItem item)
		{
			// The item is stored without a null check or notification; with a null item, the first
			// read of a pass-through property throws.
			this._deployJobItem = item;
		}
	}
}
