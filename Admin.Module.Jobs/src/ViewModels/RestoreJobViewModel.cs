/*
 * Wraps a RestoreJobItem and exposes its fields as bindable properties for a restore job entry.
 * Most setters write straight into the wrapped item and raise a change notification only when the
 * value really differs, so the item stays the one store of state. Boolean and mode properties are
 * views of single bits in the item's Param and Options flags; setting one bit leaves the others as
 * they are. Derived text such as StateDescription and Extend is built from the item and localized
 * resources, and the Param, Result and RestoreFiles setters also notify or reset those dependents.
 * The constructor needs a non-null item, because the members read it without null checks, and it
 * resolves the server alias from settings at that point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Dalnolio.AntiVirus.Business.Admin.Controls.Behaviors;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Job;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Jobs.Resources;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using ControlsRes = Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Jobs.ViewModels
{
    public sealed class RestoreJobViewModel: ValidationViewModel, IJobItemViewModel, IUniqueID
    {
        /// <summary>
        /// Backing record for almost every property. The constructor assigns it, and the getters
        /// dereference it directly.
        /// </summary>
        private RestoreJobItem _restoreJobItem;
        /// <summary>
        /// Cached Extend text, where null means not yet built. The RestoreFiles setter clears it so
        /// the next read rebuilds it.
        /// </summary>
        private string _extend;

        /// <summary>
        /// Joins ID, server name and a fixed suffix. For example, ID 7 on server "srv1" gives
        /// "7srv1restore".
        /// </summary>
        public string UniqueID => this.ID.ToString() + ServerName.ToString() + "restore";
        public JobItemType JobItemType { get; private set; }
        public string Alias { get; private set; }

        /// <summary>
        /// Raises a notification only for this property. The other properties read through to
        /// whichever item is current when they are next accessed.
        /// </summary>
        public RestoreJobItem RestoreJobItem
        {
            get => _restoreJobItem;
            set
            {
                if (_restoreJobItem != value)
                {
                    _restoreJobItem = value;
                    NotifyPropertyChanged(nameof(RestoreJobItem));
                }
            }
        }

        public string MachineName => _restoreJobItem.MachineName;

        /// <summary>
        /// Like the other simple setters, it compares before writing, so writing back the same
        /// value raises no notification.
        /// </summary>
        public int? BackupId
        {
            get => _restoreJobItem.BackupId;
            set
            {
                if (_restoreJobItem.BackupId != value)
                {
                    _restoreJobItem.BackupId = value;
                    NotifyPropertyChanged(nameof(BackupId));
                }
            }
        }

        public string Comment
        {
            get => _restoreJobItem.Comment;
            set
            {
                if (_restoreJobItem.Comment != value)
                {
                    _restoreJobItem.Comment = value;
                    NotifyPropertyChanged(nameof(Comment));
                }
            }
        }

        public string ServerName
        {
            get => _restoreJobItem.ServerName;
            set
            {
                if (_restoreJobItem.ServerName != value)
                {
                    _restoreJobItem.ServerName = value;
                    NotifyPropertyChanged(nameof(ServerName));
                }
            }
        }

        public int ID
        {
            get { return _restoreJobItem.ID; }
            set
            {
                if (_restoreJobItem.ID != value)
                {
                    _restoreJobItem.ID = value;
                    NotifyPropertyChanged(nameof(ID));
                }
            }
        }

        public IDParam IDParam => _restoreJobItem.IDParam;

        /// <summary>
        /// Marks Name as required, with the error text taken from the given Res resource key.
        /// </summary>
        [LocalizableRequired(typeof (Res), "BackupJobDialog.ProvideJobName")]
        public string Name
        {
            get { return _restoreJobItem.JobName; }
            set {
                if (_restoreJobItem.JobName != value)
                {
                    _restoreJobItem.JobName = value;
                    NotifyPropertyChanged(nameof(Name));    
                }                                
            }
        }

        /// <summary>
        /// Fixed localized text from the controls resources, not taken from any field of the item.
        /// </summary>
        public string IntervalString => ResHelper<ControlsRes>.Get("Common.Oncely") ;

        /// <summary>
        /// Reads and writes only the Active bit of Param.
        /// </summary>
        public bool IsEnabled
        {
            get { return _restoreJobItem.Param.HasFlag(TabRestorejob.Param.Active); }
            set
            {
                if (IsEnabled != value)
                {
                    // Clearing or setting just this bit keeps other bits, such as Canceled,
                    // intact. Only IsEnabled is notified, not Param or StateDescription.
                    if (value == false)
                        _restoreJobItem.Param &= ~TabRestorejob.Param.Active;
                    else
                        _restoreJobItem.Param |= TabRestorejob.Param.Active;

                    NotifyPropertyChanged(nameof(IsEnabled));
                }
            }
        }        

        public TabRestorejob.Options Options
        {
            get { return _restoreJobItem.Options; }
            set {
                if (_restoreJobItem.Options != value)
                {
                    _restoreJobItem.Options = value;
                    NotifyPropertyChanged(nameof(Options));
                }                                
            }
        }

        /// <summary>
        /// StateDescription depends on the Canceled bit, so a new Param also notifies it.
        /// </summary>
        public TabRestorejob.Param Param 
        {
            get { return _restoreJobItem.Param; }
            set
            {
                if (_restoreJobItem.Param != value)
                {
                    _restoreJobItem.Param = value;
                    NotifyPropertyChanged(nameof(Param), nameof(StateDescription));
                }
            } 
        }

        public List<RestoreFile> RestoreFiles
        {
            get { return _restoreJobItem.RestoreFiles; }
            set {
                if (_restoreJobItem.RestoreFiles != value)
                {
                    _restoreJobItem.RestoreFiles = value;
                    // Drops the cached summary so Extend is rebuilt from the new list. Notifying
                    // Extend tells bindings to read it again.
                    _extend = null;
                    NotifyPropertyChanged(nameof(RestoreFiles), nameof(Extend));
                }                                
            }
        }

        public string RestorePath
        {
            get { return _restoreJobItem.RestorePath; }
            set {
                if (_restoreJobItem.RestorePath != value)
                {
                    _restoreJobItem.RestorePath = value;
                    NotifyPropertyChanged(nameof(RestorePath));    
                }                                
            }
        }

        public int? DbId => _restoreJobItem.DbId;
        public string StateDescription 
        {
            get 
            {
                // A set Canceled bit wins over any Result. For example, a Finished result with
                // Canceled in Param still shows the canceled text.
                if ((Param & TabRestorejob.Param.Canceled) != 0)
                    return ResHelper<Res>.Get("DefaultView.JobParamStateCanceled");

                switch (Result)
                {
                    // Unknown is shown the same as Running.
                    case TabRestorejob.Result.Unknown:
                    case TabRestorejob.Result.Running:                         
                        return ResHelper<Res>.Get("DefaultView.RestoreJobItemResultRunning");
                    case TabRestorejob.Result.Finished:                        
                        return ResHelper<Res>.Get("DefaultView.RestoreJobItemResultFinished");
                    case TabRestorejob.Result.Canceled:
                        return ResHelper<Res>.Get("DefaultView.RestoreJobItemResultCanceled");
                    case TabRestorejob.Result.Failed:
                    case TabRestorejob.Result.Error:
                        return ResHelper<Res>.Get("DefaultView.RestoreJobItemResultFailed");
                    // Any Result value not listed above shows no text.
                    default:
                        return string.Empty;
                }
            }
        }

        public TabRestorejob.Result Result 
        {
            get { return _restoreJobItem.Result; }
            set {
                if (_restoreJobItem.Result != value)
                {                    
                    _restoreJobItem.Result = value;
                    // HasDetails and StateDescription are both computed from Result, so they are
                    // notified with it.
                    NotifyPropertyChanged(nameof(Result), nameof(StateDescription), nameof(HasDetails));
                }                                
            }
        }

        public string Summary
        {
            get { return _restoreJobItem.Summary; }
            set {
                if (_restoreJobItem.Summary != value)
                {                    
                    _restoreJobItem.Summary = value;
                    NotifyPropertyChanged(nameof(Summary));    
                }                                
            }
        }        

        /// <summary>
        /// True only for Finished. It is nullable in type but never null here.
        /// </summary>
        public bool? HasDetails => Result == TabRestorejob.Result.Finished; 
        /// <summary>
        /// Exposes the item's finish timestamp. It is null while the item has none.
        /// </summary>
        public DateTime? Date 
        { 
            get 
            { 
                return _restoreJobItem.TimeStampFinished; 
            }
            set 
            {
                if (_restoreJobItem.TimeStampFinished != value)
                {                    
                    _restoreJobItem.TimeStampFinished = value;
                    NotifyPropertyChanged(nameof(Date));
                }
            }
        }

        public string Extend
        {
            get
            {
                if (_extend == null)
                {
                    // Shows the all-files text when the list is null, empty, or every entry has a
                    // null or empty file name. Otherwise it joins the file names with ", ".
                    if (RestoreFiles == null || RestoreFiles.Count == 0 || RestoreFiles.All(f => string.IsNullOrEmpty(f.FileName)))
                        _extend = ResHelper<Res>.Get("DefaultView.AllFiles");
                    else
                        _extend = RestoreFiles.Select(kvp => kvp.FileName).Join(", ", false);

                    // Caps the text at 200 characters plus "...". For example, a 250-character
                    // list becomes its first 200 characters followed by "...", 203 characters in
                    // total.
                    if(_extend.Length > 200)
                        _extend = _extend.Substring(0, 200) + "...";
                }

                return _extend;

            }
        }        

        public TenantItem Tenant => _restoreJobItem.Tenant; 
        /// <summary>
        /// Created once with the view model and never replaced, so bindings to Protocols keep one
        /// collection. Nothing in this class adds to it.
        /// </summary>
        private readonly ObservableCollectionEx<IJobDetailItem> _protocols = new ObservableCollectionEx<IJobDetailItem>();
		
        public RestoreJobViewModel(IAdminSettings settings, RestoreJobItem restoreJob)
        {            
            // Must be assigned before SetAlias, because SetAlias reads ServerName from the item.
            _restoreJobItem = restoreJob;
            JobItemType = JobItemType.Restore;
            SetAlias(settings);
        }

        public ObservableCollectionEx<IJobDetailItem> Protocols => _protocols;

        /// <summary>
        /// Alias changes only when this is called, and no change notification is raised for it.
        /// </summary>
        public void SetAlias(IAdminSettings settings)
        {
            Alias = settings.GetServerAlias(ServerName);
        }

        public string GroupName => string.Empty;
        public bool IsGroupJob => false;
        /// <summary>
        /// Needs a running WPF application whose resources contain this key. The resource value is
        /// returned as its string form.
        /// </summary>
        public string ImageSource => Application.Current.Resources["Vellenia-Glyph-Watch"].ToString();
        public string JobTypeString => ResHelper<Res>.Get("RestoreJobDialog.Title");         

        public bool OverwriteAlways
        {
            // Views the OverwriteAdvForce bit of Options.
            get { return _restoreJobItem.Options.HasFlag(TabRestorejob.Options.OverwriteAdvForce); }
            set
            {
                if (value != _restoreJobItem.Options.HasFlag(TabRestorejob.Options.OverwriteAdvForce))
                {
                    // Toggles only this bit. Options itself is not notified.
                    if (value)
                        _restoreJobItem.Options |= TabRestorejob.Options.OverwriteAdvForce;
                    else
                        _restoreJobItem.Options &= ~TabRestorejob.Options.OverwriteAdvForce;

                    NotifyPropertyChanged(nameof(OverwriteAlways));
                }
            }
        }

        public bool OverwriteOnSizeChanged
        {
            // Views the OverwriteAdvSize bit of Options, with the same set-or-clear pattern as
            // OverwriteAlways.
            get { return _restoreJobItem.Options.HasFlag(TabRestorejob.Options.OverwriteAdvSize); }
            set
            {
                if (value != _restoreJobItem.Options.HasFlag(TabRestorejob.Options.OverwriteAdvSize))
                {
                    if (value)
                        _restoreJobItem.Options |= TabRestorejob.Options.OverwriteAdvSize;
                    else
                        _restoreJobItem.Options &= ~TabRestorejob.Options.OverwriteAdvSize;

                    NotifyPropertyChanged(nameof(OverwriteOnSizeChanged));
                }
            }
        }

		/// <summary>
		/// Maps one bit to two modes. OverwriteAdvTimeOlderOnly set means OnlyOlder, and clear
		/// means OlderAndYounger.
		/// </summary>
		public RestoreJobDialogViewModel.TimeChangedMode SelectedTimeChangedMode
        {
            get
            {
                if (_restoreJobItem.Options.HasFlag(TabRestorejob.Options.OverwriteAdvTimeOlderOnly))
                    return RestoreJobDialogViewModel.TimeChangedMode.OnlyOlder; 

                return RestoreJobDialogViewModel.TimeChangedMode.OlderAndYounger;
            }
            set
            {
                // Works out the current mode the same way the getter does, so re-selecting the
                // current mode changes nothing.
                if (value != (_restoreJobItem.Options.HasFlag(TabRestorejob.Options.OverwriteAdvTimeOlderOnly) ? RestoreJobDialogViewModel.TimeChangedMode.OnlyOlder : RestoreJobDialogViewModel.TimeChangedMode.OlderAndYounger))
                {

                    // Any mode other than OnlyOlder clears the bit.
                    if (value == RestoreJobDialogViewModel.TimeChangedMode.OnlyOlder)
                        _restoreJobItem.Options |= TabRestorejob.Options.OverwriteAdvTimeOlderOnly;
                    else
                        _restoreJobItem.Options &= ~TabRestorejob.Options.OverwriteAdvTimeOlderOnly;

                    NotifyPropertyChanged(nameof(SelectedTimeChangedMode));
                }
            }
        }

        public bool OverwriteOnTimeChanged
        {
            // Views the OverwriteAdvTime bit, independent of SelectedTimeChangedMode. The
            // OlderOnly bit can stay set while this is off.
            get { return _restoreJobItem.Options.HasFlag(TabRestorejob.Options.OverwriteAdvTime); }
            set
            {
                if(value != _restoreJobItem.Options.HasFlag(TabRestorejob.Options.OverwriteAdvTime))
                {
                    if (value)
                        _restoreJobItem.Options |= TabRestorejob.Options.OverwriteAdvTime;
                    else
                        _restoreJobItem.Options &= ~TabRestorejob.Options.OverwriteAdvTime;

                    NotifyPropertyChanged(nameof(OverwriteOnTimeChanged));
                }
            }
        }
    }
}
