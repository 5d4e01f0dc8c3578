/*
 * Exposes one application-control rule to bindable views. Each setter writes straight into the
 * wrapped ApplicationControlRuleItem and raises change notifications only when the stored value
 * actually differs. The name, path and vendor setters also announce Content, because Content shows
 * one of those three depending on the UseCase flags. Excluded rules are wrapped lazily as child
 * view models, and their list is written back into the rule on every change. Reading IsValid fills
 * an error table that Error later reads.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections.Specialized;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.PolicyManager;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabPolicy;

namespace Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.ViewModels
{
	public class ApplicationControlRuleItemViewModel : ViewModelBase
	{
		private 	readonly ApplicationControlRuleItem _item;
	    public 	ApplicationControlRuleItem Rule => _item;

		/// <summary>
		/// Validation messages keyed by property name, where a null value means that property
		/// passed. Only IsValid writes here, so Error stays null until IsValid has been read at
		/// least once.
		/// </summary>
		private readonly Dictionary<string, string> 	_error = new Dictionary<string, string>();

		public ApplicationControlRuleItemViewModel(ApplicationControlRuleItem item)
		{
			_item = item;
		}

		public string Description
		{
			get => _item.Description;
			set
			{
				if (_item.Description != value)
				{
					_item.Description = value;
					NotifyPropertyChanged("Description");
				}
			}
		}

		/// <summary>
		/// Any ListMode other than Blacklist shows the whitelist label.
		/// </summary>
		public string 	ListModeString => _item.ListMode == ListMode.Blacklist ?
			ResHelper<Res>.Get("Common.Blacklist") : ResHelper<Res>.Get("Common.Whitelist");

		public UseCase  UseCase
		{
			get => _item.UseCase;
			set
			{
				if (_item.UseCase != value)
				{
					_item.UseCase = value;
					NotifyPropertyChanged("UseCase");
				}
			}
		}

        public string 	Copyright
        {
            get => _item.Copyright;
            set
            {
                if (_item.Copyright != value)
                {
                    _item.Copyright = value;
                    NotifyPropertyChanged("Copyright");
                }
            }
        }

		public string 	MD5
		{
			get => _item.MD5;
			set
			{
				if (_item.MD5 != value)
				{
					_item.MD5 = value;
					NotifyPropertyChanged("MD5");
				}
			}
		}

		public string 	ApplicationName
		{
			get => _item.ApplicationName;
			set
			{
				if (_item.ApplicationName != value)
				{
					_item.ApplicationName = value;
					// Content is announced too, since rules with a file use case display
					// ApplicationName as their content.
					NotifyPropertyChanged("ApplicationName", "Content");
				}
			}
		}

        public string 	ProductName
        {
            get => _item.ProductName;
            set
            {
                if (_item.ProductName != value)
                {
                    _item.ProductName = value;
                    NotifyPropertyChanged("ProductName");
                }
            }
        }

        public string VersionEnd
        {
            get => _item.VersionEnd;
            set
            {
                if (_item.VersionEnd != value)
                {
                    _item.VersionEnd = value;
                    NotifyPropertyChanged("VersionEnd");
                }
            }
        }

        public string VersionStart
        {
            get => _item.VersionStart;
            set
            {
                if (_item.VersionStart != value)
                {
                    _item.VersionStart = value;
                    NotifyPropertyChanged("VersionStart");
                }
            }
        }

        public string 	ApplicationPath
		{
			get => _item.ApplicationPath;
			set
			{
				if (_item.ApplicationPath != value)
				{
					_item.ApplicationPath = value;
					NotifyPropertyChanged("ApplicationPath", "Content");
				}
			}
		}

		public bool 	ApplicationSubPath
		{
			get => _item.ApplicationSubPath == 1;
			set
			{
			    // Setting false on a flag that is already 0 neither writes nor notifies. Every
			    // other call stores 1 or 0 and notifies, including setting true on a flag that is
			    // already 1.
			    if (_item.ApplicationSubPath == 1 || value)
				{
                    _item.ApplicationSubPath = (byte)(value ? 1 : 0);
                    NotifyPropertyChanged("ApplicationSubPath");
				}
			}
		}

		public string 	Vendor
		{
			get => _item.Vendor;
			set
			{
				if (_item.Vendor != value)
				{
					_item.Vendor = value;
					NotifyPropertyChanged("Vendor", "Content");
				}
			}
		}

		/// <summary>
		/// File flags are tested first, so a UseCase carrying both BlockFiles and BlockDirectories
		/// shows ApplicationName. One with only AllowDirectories shows ApplicationPath, and one
		/// with neither file nor directory flags falls back to Vendor.
		/// </summary>
		public string 	Content => UseCase.HasFlag(UseCase.AllowFiles) || UseCase.HasFlag(UseCase.BlockFiles) ?
			Rule.ApplicationName : UseCase.HasFlag(UseCase.AllowDirectories) || UseCase.HasFlag(UseCase.BlockDirectories) ?
			Rule.ApplicationPath : Rule.Vendor;

	    /// <summary>
	    /// Built on first read. A null Rule.Excludes yields an empty collection, and the handler is
	    /// attached after the initial AddRange so the initial load does not trigger a write-back.
	    /// </summary>
	    private ObservableCollectionEx<ApplicationControlRuleItemViewModel> _excludes;
	    public 	ObservableCollectionEx<ApplicationControlRuleItemViewModel> Excludes
		{
			get
			{
			    if (_excludes == null)
			    {
			        _excludes = new ObservableCollectionEx<ApplicationControlRuleItemViewModel>();
			        if (Rule.Excludes != null)
			            _excludes.AddRange(Rule.Excludes.Select(item => new ApplicationControlRuleItemViewModel(item)));
			        _excludes.CollectionChanged += OnDataCollectionChanged;
			    }
			    return _excludes;
			}
		}

		void OnDataCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
		    // Rebuilds Rule.Excludes from scratch on every collection change, so the rule's list
		    // mirrors the wrappers in their current order. A previously null list becomes a real
		    // list after the first change.
		    Rule.Excludes = _excludes.Select(item => item.Rule).ToList();
		}

		/// <summary>
		/// Uses the same flag order as Content, so file wins over folder and folder over vendor.
		/// AllowVendor is the only vendor flag tested here, and when no tested flag matches the
		/// result is an empty string.
		/// </summary>
		public string 	UseCaseDescription
		{
			get
			{
			    if (UseCase.HasFlag(UseCase.AllowFiles) || UseCase.HasFlag(UseCase.BlockFiles))
			    {
			        return ResHelper<Res>.Get("Common.File");
			    }
                if (UseCase.HasFlag(UseCase.AllowDirectories) || UseCase.HasFlag(UseCase.BlockDirectories))
			    {
			        return ResHelper<Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.Resources.Res>.Get("ApplicationControlView.Folder");
			    }
                if (UseCase.HasFlag(UseCase.AllowVendor))
                {
                    return ResHelper<Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.Resources.Res>.Get("ApplicationControlView.Vendor");
                }
			    return string.Empty;

			}
		}

		public bool 	Deleted
		{
		    get { return _item.Deleted; }
		    set
		    {
		        if (_item.Deleted != value)
		        {
		            _item.Deleted = value;
                    NotifyPropertyChanged("Deleted");
		        }
		    }
		}

		public bool 	Added
		{
		    get { return _item.Added; }
		    set
		    {
		        if (_item.Added != value)
		        {
		            _item.Added = value;
                    NotifyPropertyChanged("Added");
		        }
		    }
		}

		public bool 	IsUndef
		{
		    get { return _item.IsUndef; }
		    set
		    {
		        if (_item.IsUndef != value)
		        {
		            _item.IsUndef = value;
                    NotifyPropertyChanged("IsUndef");
		        }
		    }
		}

		public bool 	IsValid
		{
			get
            {
                // Reading this property has side effects. An empty or null ApplicationName stores
                // the localized prompt under ApplicationName in the error table, a non-empty one
                // resets that entry to null, and either way ApplicationName is announced.
                var result = !string.IsNullOrEmpty(ApplicationName);
                _error[nameof(ApplicationName)] = result ? null : 
                    ResHelper<Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.Resources.Res>.Get("NewFileRuleDialog.ProvideFileName");
                NotifyPropertyChanged("ApplicationName");
                return result;
            }
		}

		public string 	Error
		{
			get
			{
				// Joins every non-empty message one per line and returns null rather than an empty
				// string when nothing failed. For example, a rule named "a.exe" yields null after
				// IsValid has been read.
				var sb = new StringBuilder();
				foreach (var error in _error.Values)
					if (!string.IsNullOrEmpty(error))
						sb.AppendLine(error);

			    return sb.Length > 0 ? sb.ToString() : null;
			}
		}
	}
}
