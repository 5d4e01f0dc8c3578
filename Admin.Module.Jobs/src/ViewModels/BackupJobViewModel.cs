/*
 * Wraps one BackupItem and exposes its fields as bindable properties, each reading from and
 * writing to the wrapped item, so the view model keeps no separate copy of the values. Most
 * setters compare first and raise a change notification only when the value differs. Two
 * properties are derived rather than stored: StateDescription builds a localized status text from
 * Param, Result and the job counters, and Extend builds a cached, comma-joined list of the job's
 * directory entries. Setters that affect a derived property also announce it, so bindings to
 * StateDescription and Extend refresh.
 */
using System.Collections.Generic;
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Controls.Converters;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Jobs.Resources;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabBackupjob;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Jobs.ViewModels
{
	public sealed class BackupJobViewModel : ViewModelBase
	{
		#region Fields

		/// <summary>
		/// Backing item for every property except Extend; getters dereference it without a null
		/// check.
		/// </summary>
		private BackupItem _backupJobItem;
		/// <summary>
		/// Cache for Extend; null means not yet computed, and the Files setter resets it to null.
		/// </summary>
		private string _extend;

		#endregion

		#region Methods

		public string GetUniqueID()
		{
			// Joins the string form of ID, the server name and the literal "backup" with no
			// separator.
			return ID.ToString() + BackupJobItem.ServerName.ToString() + "backup";
		}

		#endregion

		#region Properties

		public BackupItem BackupJobItem
		{
			get { return _backupJobItem; }
			set
			{
				// Only this property is announced on replacement; the properties that read through
				// the item raise no notifications here.
				if (_backupJobItem != value)
				{
					_backupJobItem = value;
					NotifyPropertyChanged("BackupJobItem");
				}
			}
		}

		public string ArchiveName
		{
			get { return _backupJobItem.ArchiveName; }
			set
			{
				if (_backupJobItem.ArchiveName != value)
				{
					_backupJobItem.ArchiveName = value;
					NotifyPropertyChanged("ArchiveName");
				}
			}
		}

		public string ArchivePath
		{
			get { return _backupJobItem.ArchivePath; }
			set
			{
				if (_backupJobItem.ArchivePath != value)
				{
					_backupJobItem.ArchivePath = value;
					NotifyPropertyChanged("ArchivePath");
				}
			}
		}

		public string BackupJobDescription
		{
			get { return _backupJobItem.BackupJobDescription; }
			set
			{
				if (_backupJobItem.BackupJobDescription != value)
				{
					_backupJobItem.BackupJobDescription = value;
					NotifyPropertyChanged("BackupJobDescription");
				}
			}
		}

		public Type BackupType
		{
			get { return _backupJobItem.BackupType; }
			set
			{
				if (_backupJobItem.BackupType != value)
				{
					_backupJobItem.BackupType = value;
					NotifyPropertyChanged("BackupType");
				}
			}
		}

		public string Comment
		{
			get { return _backupJobItem.Comment; }
			set
			{
				if (_backupJobItem.Comment != value)
				{
					_backupJobItem.Comment = value;
					NotifyPropertyChanged("Comment");
				}
			}
		}

		public ExcludeOptions ExcludeOptions
		{
			// The item stores these options as nullable; null is reported as 0, meaning no options
			// set. Assigning 0 while the stored value is null still counts as a change, so it is
			// written and announced.
			get { return _backupJobItem.ExcludeOptions ?? 0; }
			set
			{
				if (_backupJobItem.ExcludeOptions != value)
				{
					_backupJobItem.ExcludeOptions = value;
					NotifyPropertyChanged("ExcludeOptions");
				}
			}
		}

		public List<BackupFileEntry> Files {
			get { return _backupJobItem.Files; }
			set {
				if (_backupJobItem.Files != value)
				{
					_backupJobItem.Files = value;
					// Clearing the cache makes the next Extend read rebuild it from the new list.
					// Changing the existing list in place does not reset it.
					_extend = null;
					NotifyPropertyChanged("Files", "Extend");
				}
			}
		}

		public bool DoNotRunOnBatteryFullBackup
		{
			get { return _backupJobItem.DoNotRunOnBatteryFullBackup; }
			set
			{
				if (_backupJobItem.DoNotRunOnBatteryFullBackup != value)
				{
					_backupJobItem.DoNotRunOnBatteryFullBackup = value;
					NotifyPropertyChanged("DoNotRunOnBatteryFullBackup");
				}
			}
		}

		public bool DoNotRunOnBatteryPartialBackup
		{
			get { return _backupJobItem.DoNotRunOnBatteryPartialBackup; }
			set
			{
				if (_backupJobItem.DoNotRunOnBatteryPartialBackup != value)
				{
					_backupJobItem.DoNotRunOnBatteryPartialBackup = value;
					NotifyPropertyChanged("DoNotRunOnBatteryPartialBackup");
				}
			}
		}

		public BackupJobScheduleType ScheduleTypeFullBackup
		{
			get { return _backupJobItem.ScheduleTypeFullBackup; }
			set
			{
				if (_backupJobItem.ScheduleTypeFullBackup != value)
				{
					_backupJobItem.ScheduleTypeFullBackup = value;
					NotifyPropertyChanged("ScheduleTypeFullBackup");
				}
			}
		}		
		
		public BackupJobScheduleType ScheduleTypePartialBackup
		{
			get { return _backupJobItem.ScheduleTypePartialBackup; }
			set
			{
				if (_backupJobItem.ScheduleTypePartialBackup != value)
				{
					_backupJobItem.ScheduleTypePartialBackup = value;
					NotifyPropertyChanged("ScheduleTypePartialBackup");
				}
			}
		}	
		
		public Days FullBackupWeekdays
		{
			// Null weekdays are reported as 0, meaning no day selected.
			get { return _backupJobItem.FullBackupWeekdays ?? 0; }
			set
			{
				if (_backupJobItem.FullBackupWeekdays != value)
				{
					_backupJobItem.FullBackupWeekdays = value;
					NotifyPropertyChanged("FullBackupWeekdays");
				}
			}
		}

		public Days PartialBackupWeekdays
		{
			get { return _backupJobItem.PartialBackupWeekdays ?? 0; }
			set
			{
				if (_backupJobItem.PartialBackupWeekdays != value)
				{
					_backupJobItem.PartialBackupWeekdays = value;
					NotifyPropertyChanged("PartialBackupWeekdays");
				}
			}
		}

        public System.DateTime? FullScheduledTime
        {
            get { return _backupJobItem.FullScheduledTime; }
            set
            {
                if (_backupJobItem.FullScheduledTime != value)
                {
                    _backupJobItem.FullScheduledTime = value;
                    NotifyPropertyChanged("FullScheduledTime");
                }
            }
        }

        public System.DateTime? PartialScheduledTime
        {
            get { return _backupJobItem.PartialScheduledTime; }
            set
            {
                if (_backupJobItem.PartialScheduledTime != value)
                {
                    _backupJobItem.PartialScheduledTime = value;
                    NotifyPropertyChanged("PartialScheduledTime");
                }
            }
        }
		 
		public IDParam ID
		{
			get { return _backupJobItem.IDParam; }
		}

		public string IntervalString
		{
			// Always returns an empty string.
			get { return string.Empty; }
		}

		public int? DbId
		{
			get { return _backupJobItem.DbId; }
			set
			{
				if (_backupJobItem.DbId != value)
				{
					_backupJobItem.DbId = value;
					NotifyPropertyChanged("DbId");
				}
			}
		}

		public bool? IsEnabled
		{
			get { return _backupJobItem.Param.HasFlag(TabBackupjob.Param.Enable); }
			set
			{
				// Only false clears the Enable flag; true and null both set it. Notification is
				// raised even when the flag was already in that state, and Param and
				// StateDescription are not announced.
				if (value == false) _backupJobItem.Param &= ~TabBackupjob.Param.Enable;
				else _backupJobItem.Param |= TabBackupjob.Param.Enable;
				NotifyPropertyChanged("IsEnabled");
			}
		}
		
		public string Name
		{
			get { return _backupJobItem.JobName; }
			set
			{
				if (_backupJobItem.JobName != value)
				{
					_backupJobItem.JobName = value;
					NotifyPropertyChanged("Name");
				}
			}
		}
		
		public string MachineName
		{
            get { return _backupJobItem.MachineName; }
            set
			{
				if (_backupJobItem.MachineName != value)
				{
                    _backupJobItem.MachineName = value;
                    NotifyPropertyChanged("MachineName");
				}
			}
		}

		public TabBackupjob.Result? Result
		{
			get { return _backupJobItem.Result; }
			set
			{
				if (_backupJobItem.Result != value)
				{
					_backupJobItem.Result = value;
					// StateDescription is derived from Result, so it is announced as well.
					NotifyPropertyChanged("Result", "StateDescription");
				}
			}
		}

		public TabBackupjob.Param? Param
		{
			get { return _backupJobItem.Param; }
			set
			{
				if (_backupJobItem.Param != value)
				{
					_backupJobItem.Param = value;
					// StateDescription also depends on Param.
					NotifyPropertyChanged("Param", "StateDescription");
				}
			}
		}

		public string ServerArchivePath
		{
			get { return _backupJobItem.ServerArchivePath; }
			set
			{
				if (_backupJobItem.ServerArchivePath != value)
				{
					_backupJobItem.ServerArchivePath = value;
					NotifyPropertyChanged("ServerArchivePath");
				}
			}
		}


		/// <summary>
		/// get the status text of this backup job
		/// </summary>
		public string StateDescription
		{
			get
			{
				// Checks run in a fixed order, and the first match wins. A Start flag beats
				// CancellationPending, and both beat Result. For example, Param with Start and
				// CancellationPending yields the start-immediately text. If Param is null, the
				// lifted & gives null and the > 0 test is false, so both flag checks are skipped.
				Result? result = Result;

				if ((Param & TabBackupjob.Param.Start) > 0)
					return ResHelper<Res>.Get("DefaultView.StartImmediately");
				
				if ((Param & TabBackupjob.Param.CancellationPending) > 0)
					return ResHelper<Res>.Get("DefaultView.JobParamStateCanceled");

				if (result != null)
				{
					// Result values with no case here fall through to the JobID check below.
					switch (result)
					{
						case TabBackupjob.Result.Running:
							return ResHelper<Res>.Get("DefaultView.BackupJobItemResultRunning");
						case TabBackupjob.Result.FinishedSuccesfully:
							// A successful run with CountFiles below 1 reports nothing changed.
							// Otherwise, with 12 files, it reads "<finished text>, 12
							// <files-in-archive text>".
							return BackupJobItem.CountFiles < 1 ? ResHelper<Res>.Get("DefaultView.NothingChanged") : string.Format("{0}, {1} {2}", ResHelper<Res>.Get("DefaultView.BackupJobItemResultFinished"), BackupJobItem.CountFiles, ResHelper<Res>.Get("DefaultView.BackupJobItemFilesInArchive"));
						case TabBackupjob.Result.Canceled:
							return ResHelper<Res>.Get("DefaultView.BackupJobItemResultCanceled");
						case TabBackupjob.Result.Failed:
							return ResHelper<Res>.Get("DefaultView.BackupJobItemResultFailed");
						case TabBackupjob.Result.Uploading:
							return ResHelper<Res>.Get("DefaultView.BackupJobItemResultUploading");
						case TabBackupjob.Result.Uploaded:
							return ResHelper<Res>.Get("DefaultView.BackupJobItemResultUploaded");
						case TabBackupjob.Result.Uploaded_With_Errors:
							return ResHelper<Res>.Get("DefaultView.BackupJobItemResultCanNotUpload");
					}
				}

				// A JobID of 0 is shown as not executed yet; any other case ends with an empty
				// string.
				if (BackupJobItem.JobID == 0)
                    return ResHelper<Res>.Get("DefaultView.BackupJobItemResultNotExecutedYet");

			    return string.Empty;
			}
		}		
		
		public System.DateTime? Date
		{
			get { return _backupJobItem.TimeStampBackupReady; }
			set
			{
				if (_backupJobItem.TimeStampBackupReady != value)
				{
					_backupJobItem.TimeStampBackupReady = value;
					NotifyPropertyChanged("Date");
				}
			}
		}

		public string Extend
		{
			// Keeps only Directory entries, strips placeholders from each name and joins the names
			// with ", ". For example, directories A and B plus one file give "A, B". The result is
			// cached after the first read.
			get { return _extend ?? (_extend = Files.Where(file => file.Type == BackupFileType.Directory).Select(file => RemovePlaceHoldersConverter.Convert(file.FileName)).Join(", ", false)); }
		}

		#endregion

        #region ctor

        /// <summary>
        /// The item is stored as given, without a check. A null item makes almost every property
        /// access throw.
        /// </summary>
        public BackupJobViewModel(BackupItem backupJob)
		{
            _backupJobItem = backupJob;
		}

		#endregion
	}
}
