/*
 * Wraps one ClientSettings object so a settings screen can bind to it. Each scalar property reads
 * and writes the wrapped object's value directly, and raises a change notification only when the
 * new value differs. The two list properties are built on first read by wrapping each stored item
 * in an item view model. From then on, every change to those observable collections rebuilds the
 * matching list on the wrapped settings. The wrapped object is edited in place, so whoever passed
 * it to the constructor sees every edit without a separate save step here.
 */
#region Imports

using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

#endregion

namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings.ViewModels
{
	public sealed class ClientSettingsViewModel : ViewModelBase
	{
		/// <summary>
		/// Held by reference from the constructor, so every setter below writes into an object the
		/// caller also holds.
		/// </summary>
		private readonly ClientSettings _clientSettings;

        /// <summary>
        /// Both collections stay null until their property is first read, and are then kept for the
        /// life of this view model.
        /// </summary>
        private ObservableCollectionEx<ExcludeItemViewModel> _scanJobExcludes;
	    private ObservableCollectionEx<FolderItemViewModel> _backgroundScanFolders;

	    public ClientSettings ClientSettings
		{
			get
			{
				return _clientSettings;
			}
		}

		/// <summary>
		/// Every setter below follows one pattern: compare, assign, notify. Because the types are
		/// nullable, null and a value count as different. Going from null to false raises a
		/// notification, while setting null again does nothing.
		/// </summary>
		public TrayIconModeType? TrayIconMode
		{
			get
			{
				return _clientSettings.TrayIconMode;
			}
			set
			{
				if (_clientSettings.TrayIconMode != value)
				{
					_clientSettings.TrayIconMode = value;
					NotifyPropertyChanged("TrayIconMode");
				}
			}
		}

		public string AssignedServer
		{
			get
			{
				return _clientSettings.AssignedServer;
			}
			set
			{
				if (_clientSettings.AssignedServer != value)
				{
					_clientSettings.AssignedServer = value;
					NotifyPropertyChanged("AssignedServer");
				}
			}
		}

		public int? AssignedRemoteScanServer
		{
			get
			{
				return _clientSettings.AssignedRemoteScanServer;
			}
			set
			{
				if (_clientSettings.AssignedRemoteScanServer != value)
				{
					_clientSettings.AssignedRemoteScanServer = value;
					NotifyPropertyChanged("AssignedRemoteScanServer");
				}
			}
		}

		public bool? AutoUpdateVirusDB
		{
			get
			{
				return _clientSettings.AutoUpdateVirusDB;
			}
			set
			{
				if (_clientSettings.AutoUpdateVirusDB != value)
				{
					_clientSettings.AutoUpdateVirusDB = value;
					NotifyPropertyChanged("AutoUpdateVirusDB");
				}
			}
		}

		public bool? UserMayChangeGuard
		{
			get
			{
				return _clientSettings.UserMayChangeGuard;
			}
			set
			{
				if (_clientSettings.UserMayChangeGuard != value)
				{
					_clientSettings.UserMayChangeGuard = value;
					NotifyPropertyChanged("UserMayChangeGuard");
				}
			}
		}

        public bool? UserMayChangeEMail
        {
            get
            {
                return _clientSettings.UserMayChangeEMail;
            }
            set
            {
                if (_clientSettings.UserMayChangeEMail != value)
                {
                    _clientSettings.UserMayChangeEMail = value;
                    NotifyPropertyChanged("UserMayChangeEMail");
                }
            }
        }

		public bool? EnablePasswordProtection
		{
			get
			{
				return _clientSettings.EnablePasswordProtection;
			}
			set
			{
				if (_clientSettings.EnablePasswordProtection != value)
				{
					_clientSettings.EnablePasswordProtection = value;
					NotifyPropertyChanged("EnablePasswordProtection");
				}
			}
		}

		public bool? AllowQuarantine
		{
			get
			{
				return _clientSettings.AllowQuarantine;
			}
			set
			{
				if (_clientSettings.AllowQuarantine != value)
				{
					_clientSettings.AllowQuarantine = value;
					NotifyPropertyChanged("AllowQuarantine");
				}
			}
		}

		public string Comment
		{
			get
			{
				return _clientSettings.Comment;
			}
			set
			{
				if (_clientSettings.Comment != value)
				{
					_clientSettings.Comment = value;
					NotifyPropertyChanged("Comment");
				}
			}
		}

        public string ChangeOptionsPassword
        {
            get
            {
                return _clientSettings.ChangeOptionsPassword;
            }
            set
            {
                if (_clientSettings.ChangeOptionsPassword != value)
                {
                    _clientSettings.ChangeOptionsPassword = value;
                    NotifyPropertyChanged("ChangeOptionsPassword");
                }
            }
        }

		public bool? UserMayChangeWeb
		{
			get
			{
				return _clientSettings.UserMayChangeWeb;
			}
			set
			{
				if (_clientSettings.UserMayChangeWeb != value)
				{
					_clientSettings.UserMayChangeWeb = value;
					NotifyPropertyChanged("UserMayChangeWeb");
				}
			}
		}

		public bool? BackgroundScanEnabled
		{
			get
			{
				return _clientSettings.BackgroundScanEnabled;
			}
			set
			{
				if (_clientSettings.BackgroundScanEnabled != value)
				{
					_clientSettings.BackgroundScanEnabled = value;
					NotifyPropertyChanged("BackgroundScanEnabled");
				}
			}
		}

		/// <summary>
		/// The view model name differs from the stored field AllowClientIUpdate. The notification
		/// uses the view model name, because that is the name bindings listen for.
		/// </summary>
		public bool? AllowClientInternetUpdate
		{
			get
			{
				return _clientSettings.AllowClientIUpdate;
			}
			set
			{
				if (_clientSettings.AllowClientIUpdate != value)
				{
					_clientSettings.AllowClientIUpdate = value;
					NotifyPropertyChanged("AllowClientInternetUpdate");
				}
			}
		}

		public bool? AllowScanjob
		{
			get
			{
				return _clientSettings.AllowScanjob;
			}
			set
			{
				if (_clientSettings.AllowScanjob != value)
				{
					_clientSettings.AllowScanjob = value;
					NotifyPropertyChanged("AllowScanjob");
				}
			}
		}

		public RebootModeType? RebootMode
		{
			get
			{
				return _clientSettings.RebootMode;
			}
			set
			{
				if (_clientSettings.RebootMode != value)
				{
					_clientSettings.RebootMode = value;
					NotifyPropertyChanged("RebootMode");
				}
			}
		}

        public bool? AutoUpdateProgram
        {
            get
            {
                return _clientSettings.AutoUpdateProgram;
            }
            set
            {
                if (_clientSettings.AutoUpdateProgram != value)
                {
                    _clientSettings.AutoUpdateProgram = value;
                    NotifyPropertyChanged("AutoUpdateProgram");
                }
            }
        }

	    public bool? MiiEnabled
	    {
	        get 
            {
	            return _clientSettings.MiiEnabled;
	        }
	        set 
	        {
	            if(_clientSettings.MiiEnabled != value)
	            {
	                _clientSettings.MiiEnabled = value;
	                NotifyPropertyChanged("MiiEnabled");
	            }
	        }
	    }

		/// <summary>
		/// Replaces the whole ClientSigUpdateSettings object on the wrapped settings rather than
		/// editing its members.
		/// </summary>
		public ClientSigUpdateSettings ClientUpdateSettings
		{
			get
			{
                return _clientSettings.ClientUpdateSettings;
			}
		    set
		    {
                if (_clientSettings.ClientUpdateSettings != value)
		        {
                    _clientSettings.ClientUpdateSettings = value;
                    NotifyPropertyChanged("ClientUpdateSettings");
		        }
		    }
		}

		public ObservableCollectionEx<ExcludeItemViewModel> ScanJobExcludes
	    {
            get
            {
                // Built on first read from the stored list. The stored ScanJobExcludes must be
                // non-null at that point, since Select throws on a null source.
                if (_scanJobExcludes == null)
                {
                    _scanJobExcludes = new ObservableCollectionEx<ExcludeItemViewModel>();
                    _scanJobExcludes.AddRange(_clientSettings.ScanJobExcludes.Select(item => new ExcludeItemViewModel(item)));
                    // The handler is attached after the initial AddRange, so filling from storage
                    // does not trigger a write-back from it. After that, any add, remove or other
                    // collection change replaces the stored list with a fresh list of the
                    // underlying ExcludeItem objects, in the collection's current order.
                    _scanJobExcludes.CollectionChanged += (a, b) =>
                                                                          {
                                                                              ClientSettings.ScanJobExcludes =
                                                                                  _scanJobExcludes.Select(item => item.ExcludeItem).ToList();
                                                                          };
                }

                return _scanJobExcludes;
            }
	    }

	    public ObservableCollectionEx<FolderItemViewModel> BackgroundScanFolders
	    {
	        get
	        {
	            if (_backgroundScanFolders == null) 
                {
	                _backgroundScanFolders = new ObservableCollectionEx<FolderItemViewModel>();
                    _backgroundScanFolders.AddRange(_clientSettings.BackgroundScanFolders.Select(item => new FolderItemViewModel(item)));

	                // Same write-back as for scan excludes, plus a notification for
	                // HasBackgroundScanFolderUndef, because adding or removing a folder can change
	                // whether any undefined folder is present. For example, removing the only
	                // folder whose IsUndef is true turns the flag from true to false, and the
	                // notification lets bound views re-read it.
	                _backgroundScanFolders.CollectionChanged += (a, b) =>
	                    {
	                        ClientSettings.BackgroundScanFolders =
	                            _backgroundScanFolders.Select(item => item.FolderItem).ToList();
                            NotifyPropertyChanged("HasBackgroundScanFolderUndef");
	                    };
	            }

                return _backgroundScanFolders;
	        }
	    }

        public bool HasBackgroundScanFolderUndef
        {
            get
            {
                // Reading BackgroundScanFolders here builds the collection if it does not exist
                // yet, so the first read of this flag also wires up the write-back handler. An
                // empty collection yields false.
                return BackgroundScanFolders != null && BackgroundScanFolders.Any(item => item.IsUndef);
            }
        }

	    /// <summary>
	    /// Only stores the reference. The stored lists are not read or wrapped until the matching
	    /// collection property is first read.
	    /// </summary>
	    public ClientSettingsViewModel(ClientSettings item) 
		{
			_clientSettings = item;
		}
	}
}
