/*
 * Wraps one backup job definition item for data binding. Nearly every property reads from and
 * writes to that item, and a setter raises a change notification only when the new value differs
 * from the stored one. Several properties are derived instead of stored: the weekday masks are
 * split into per-day booleans, StateDescription, MachineName and Target pick localized or fallback
 * text, and Extend builds a cached, truncated list of target files. The item must be assigned
 * before the alias is looked up, because the lookup reads the server name through it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Controls.Behaviors;
using Dalnolio.AntiVirus.Business.Admin.Controls.Converters;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Module.Jobs.Converters;
using Dalnolio.AntiVirus.Business.Admin.Module.Jobs.Resources;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabBackupjob;
using System.Windows;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Jobs.ViewModels
{
  /// <summary>
  /// The item given to the constructor is the single store. Apart from Alias and the Extend cache,
  /// the view model keeps no copies of its values.
  /// </summary>
  public sealed class BackupJobDefinitionViewModel : ViewModel, IJobItemViewModel, IUniqueID
  {
    /// <summary>
    /// Must not be null: the constructor and almost every getter dereference it without a check.
    /// </summary>
    private BackupJobDefinitionItem _backupJobDefinitionItem;
    public JobItemType JobItemType { get; private set; }

    /// <summary>
    /// Set only by SetAlias, which raises no change notification, so bindings that have already
    /// read Alias do not see a later lookup.
    /// </summary>
    public string Alias { get; private set; }

    public string UniqueID
    {
      // Concatenates the ID, the server name and a fixed suffix with no separator between them.
      // For example, ID 7 on server "SRV" gives "7SRVbackupjobbdef".
      get { return _backupJobDefinitionItem.ID + _backupJobDefinitionItem.ServerName + "backupjobbdef"; }
    }

    /// <summary>
    /// Ctor
    /// </summary>
    /// <param name="settings"></param>
    /// <param name="b"></param>
    public BackupJobDefinitionViewModel(IAdminSettings settings, BackupJobDefinitionItem b)
    {
      // The item is stored before SetAlias runs, because SetAlias reads ServerName, which goes
      // through this field.
      _backupJobDefinitionItem = b;
      JobItemType = JobItemType.BackupJobDefinition;
      SetAlias(settings);
    }

    public BackupJobDefinitionItem BackupJobDefinitionItem
    {
      get { return _backupJobDefinitionItem; }
      set
      {
        // Replacing the whole item raises only BackupJobDefinitionItem, not the many properties
        // that read through it.
        if (_backupJobDefinitionItem != value)
        {
          _backupJobDefinitionItem = value;
          NotifyPropertyChanged( "BackupJobDefinitionItem" );
        }
      }
    }

    public string ArchivePath
    {
      get { return _backupJobDefinitionItem.ArchivePath; }
      set
      {
        if (_backupJobDefinitionItem.ArchivePath != value)
        {
          _backupJobDefinitionItem.ArchivePath = value;
          NotifyPropertyChanged( "ArchivePath" );
        }
      }
    }

    /// <summary>
    /// Backup archive name
    /// </summary>
    public string ArchiveName
    {
      get { return _backupJobDefinitionItem.ArchiveName; }
      set
      {
        if (_backupJobDefinitionItem.ArchiveName != value)
        {
          _backupJobDefinitionItem.ArchiveName = value;
          NotifyPropertyChanged( "ArchiveName" );
        }
      }
    }

    /// <summary>
    /// set the ServerName
    /// </summary>
    public string ServerName
    {
      get { return _backupJobDefinitionItem.IDParam.ServerName; }
      set
      {
        if (_backupJobDefinitionItem.ServerName != value)
        {
          _backupJobDefinitionItem.ServerName = value;
          NotifyPropertyChanged( "ServerName" );
        }
      }
    }

    public NameParam NameParam
    {
      get { return _backupJobDefinitionItem.NameParam; }
    }


    public Server.Infrastructure.Models.TabBackupjob.Type BackupType
    {
      get { return _backupJobDefinitionItem.BackupType; }
      set
      {
        if (_backupJobDefinitionItem.BackupType != value)
        {
          _backupJobDefinitionItem.BackupType = value;
          NotifyPropertyChanged("BackupType");
        }
      }
    }

    /// <summary>
    /// set the DbId
    /// </summary>
    public int? DbId
    {
      get { return _backupJobDefinitionItem.DbId; }
      set
      {
        if ( _backupJobDefinitionItem.DbId != value )
        {
          _backupJobDefinitionItem.DbId = value;
          NotifyPropertyChanged( "DbId" );
        }
      }
    }

    /// <summary>
    /// set the GroupJobID
    /// </summary>
    public int? GroupJobID
    {
      get { return _backupJobDefinitionItem.GroupJobID; }
      set
      {
        if ( _backupJobDefinitionItem.GroupJobID != value )
        {
          _backupJobDefinitionItem.GroupJobID = value;
          NotifyPropertyChanged( "GroupJobID" );
        }
      }
    }

    /// <summary>
    /// true if a log is available
    /// </summary>
    public bool? HasDetails
    {
      get { return _backupJobDefinitionItem.HasDetails; }
    }

    public ExcludeOptions ExcludeOptions
    {
      get { return _backupJobDefinitionItem.ExcludeOptions; }
      set
      {
        if (_backupJobDefinitionItem.ExcludeOptions != value)
        {
          _backupJobDefinitionItem.ExcludeOptions = value;
          NotifyPropertyChanged("ExcludeOptions");
        }
      }
    }

    public List<BackupFileEntry> Files
    {
      get { return _backupJobDefinitionItem.Files; }
      set
      {
        // Assigning a different list clears the Extend cache and also raises Extend, so the
        // summary is rebuilt on its next read. Adding or removing entries inside the same list
        // leaves the cache as it is.
        if (_backupJobDefinitionItem.Files != value)
        {
          _backupJobDefinitionItem.Files = value;
          _extend = null;
          NotifyPropertyChanged("Files", "Extend");
        }
      }
    }

    public bool DoNotRunOnBatteryFullBackup
    {
      get { return _backupJobDefinitionItem.DoNotRunOnBatteryFullBackup; }
      set
      {
        if (_backupJobDefinitionItem.DoNotRunOnBatteryFullBackup != value)
        {
          _backupJobDefinitionItem.DoNotRunOnBatteryFullBackup = value;
          NotifyPropertyChanged(nameof(DoNotRunOnBatteryFullBackup));
        }
      }
    }

    public bool DoNotRunOnBatteryPartialBackup
    {
      get { return _backupJobDefinitionItem.DoNotRunOnBatteryPartialBackup; }
      set
      {
        if (_backupJobDefinitionItem.DoNotRunOnBatteryPartialBackup != value)
        {
          _backupJobDefinitionItem.DoNotRunOnBatteryPartialBackup = value;
          NotifyPropertyChanged(nameof(DoNotRunOnBatteryPartialBackup));
        }
      }
    }

    public BackupJobScheduleType ScheduleTypeFullBackup
    {
      get { return _backupJobDefinitionItem.ScheduleTypeFullBackup; }
      set
      {
        if (_backupJobDefinitionItem.ScheduleTypeFullBackup != value)
        {
          _backupJobDefinitionItem.ScheduleTypeFullBackup = value;
          NotifyPropertyChanged("ScheduleTypeFullBackup");
        }
      }
    }

    public BackupJobScheduleType ScheduleTypePartialBackup
    {
      get { return _backupJobDefinitionItem.ScheduleTypePartialBackup; }
      set
      {
        if (_backupJobDefinitionItem.ScheduleTypePartialBackup != value)
        {
          _backupJobDefinitionItem.ScheduleTypePartialBackup = value;
          NotifyPropertyChanged("ScheduleTypePartialBackup");
        }
      }
    }

    public string IntervalString
    {
      // The converter computes this from the whole view model on every read. No setter raises
      // IntervalString.
      get { return ScanJobIntervalToLocalizedTextConverter.Convert(this); }
    }

    public Days FullBackupWeekdays
    {
      get { return _backupJobDefinitionItem.FullBackupWeekdays; }
      set
      {
        if (_backupJobDefinitionItem.FullBackupWeekdays != value)
        {
          _backupJobDefinitionItem.FullBackupWeekdays = value;
          NotifyPropertyChanged("FullBackupWeekdays");
        }
      }
    }

    public DateTime? FullScheduledTime
    {
      get { return _backupJobDefinitionItem.FullScheduledTime; }
      set
      {
        if (_backupJobDefinitionItem.FullScheduledTime != value)
        {
          _backupJobDefinitionItem.FullScheduledTime = value;
          NotifyPropertyChanged("FullScheduledTime");
        }
      }
    }

    /// <summary>
    /// class Id and ServerName
    /// </summary>
    public IDParam IDParam
    {
      get { return _backupJobDefinitionItem.IDParam; }
    }

    /// <summary>
    /// Set the name of the backup job
    /// </summary>
    public string Name
    {
      get { return _backupJobDefinitionItem.JobName; }
      set
      {
        if (_backupJobDefinitionItem.JobName != value)
        {
          _backupJobDefinitionItem.JobName = value;
          NotifyPropertyChanged("Name");
        }
      }
    }


    /// <summary>
    /// set the name of the machine
    /// </summary>
    public string MachineName
    {
      // A null or empty machine name falls back to the localized group-job text. Because of this,
      // Target shows that text when the group name is also empty.
      get { return string.IsNullOrEmpty(_backupJobDefinitionItem.MachineName) ? ResHelper<Controls.Resources.Res>.Get( "Common.JobParamStateGroupjob" ) : _backupJobDefinitionItem.MachineName; }
      set
      {
        if (_backupJobDefinitionItem.MachineName != value)
        {
          _backupJobDefinitionItem.MachineName = value;
          NotifyPropertyChanged("MachineName");
        }
      }
    }

    /// <summary>
    /// id of the backup job
    /// </summary>
    public int NetgroupId
    {
      get { return _backupJobDefinitionItem.IDParam.ID; }
    }

    /// <summary>
    /// Set the options
    /// </summary>
    public Options? Options
    {
      get { return _backupJobDefinitionItem.Options; }
      set
      {
        if (_backupJobDefinitionItem.Options != value)
        {
          _backupJobDefinitionItem.Options = value;
          NotifyPropertyChanged("Options");
        }
      }
    }

    /// <summary>
    /// Params bitvektor
    /// </summary>
    public Param? Param
    {
      get { return _backupJobDefinitionItem.Param; }
      set
      {
        if (_backupJobDefinitionItem.Param != value)
        {
          _backupJobDefinitionItem.Param = value;
          // StateDescription is raised together with Param because its text depends on the
          // Canceled and StartImmediately flags.
          NotifyPropertyChanged( "Param", "StateDescription" );
        }
      }
    }

    public Days PartialBackupWeekdays
    {
      get { return _backupJobDefinitionItem.PartialBackupWeekdays; }
      set
      {
        if (_backupJobDefinitionItem.PartialBackupWeekdays != value)
        {
          _backupJobDefinitionItem.PartialBackupWeekdays = value;
          NotifyPropertyChanged("PartialBackupWeekdays");
        }
      }
    }

    // One check box per weekday for each backup, each setting or clearing its own flag.
    public bool IsFullMonday { get { return IsDay(FullBackupWeekdays, Days.Monday); } set { FullBackupWeekdays = SetDay(FullBackupWeekdays, Days.Monday, value); } }
    public bool IsFullTuesday { get { return IsDay(FullBackupWeekdays, Days.Tuesday); } set { FullBackupWeekdays = SetDay(FullBackupWeekdays, Days.Tuesday, value); } }
    public bool IsFullWednesday { get { return IsDay(FullBackupWeekdays, Days.Wednesday); } set { FullBackupWeekdays = SetDay(FullBackupWeekdays, Days.Wednesday, value); } }
    public bool IsFullThursday { get { return IsDay(FullBackupWeekdays, Days.Thursday); } set { FullBackupWeekdays = SetDay(FullBackupWeekdays, Days.Thursday, value); } }
    public bool IsFullFriday { get { return IsDay(FullBackupWeekdays, Days.Friday); } set { FullBackupWeekdays = SetDay(FullBackupWeekdays, Days.Friday, value); } }
    public bool IsFullSaturday { get { return IsDay(FullBackupWeekdays, Days.Saturday); } set { FullBackupWeekdays = SetDay(FullBackupWeekdays, Days.Saturday, value); } }
    public bool IsFullSunday { get { return IsDay(FullBackupWeekdays, Days.Sunday); } set { FullBackupWeekdays = SetDay(FullBackupWeekdays, Days.Sunday, value); } }
    public bool IsPartialMonday { get { return IsDay(PartialBackupWeekdays, Days.Monday); } set { PartialBackupWeekdays = SetDay(PartialBackupWeekdays, Days.Monday, value); } }
    public bool IsPartialTuesday { get { return IsDay(PartialBackupWeekdays, Days.Tuesday); } set { PartialBackupWeekdays = SetDay(PartialBackupWeekdays, Days.Tuesday, value); } }
    public bool IsPartialWednesday { get { return IsDay(PartialBackupWeekdays, Days.Wednesday); } set { PartialBackupWeekdays = SetDay(PartialBackupWeekdays, Days.Wednesday, value); } }
    public bool IsPartialThursday { get { return IsDay(PartialBackupWeekdays, Days.Thursday); } set { PartialBackupWeekdays = SetDay(PartialBackupWeekdays, Days.Thursday, value); } }
    public bool IsPartialFriday { get { return IsDay(PartialBackupWeekdays, Days.Friday); } set { PartialBackupWeekdays = SetDay(PartialBackupWeekdays, Days.Friday, value); } }
    public bool IsPartialSaturday { get { return IsDay(PartialBackupWeekdays, Days.Saturday); } set { PartialBackupWeekdays = SetDay(PartialBackupWeekdays, Days.Saturday, value); } }
    public bool IsPartialSunday { get { return IsDay(PartialBackupWeekdays, Days.Sunday); } set { PartialBackupWeekdays = SetDay(PartialBackupWeekdays, Days.Sunday, value); } }

    /// <summary>
    /// A day counts as set when its bit is present in the mask. For example, with days
    /// Monday|Friday and day Friday the result is true.
    /// </summary>
    private static bool IsDay(Days days, Days day) => (days & day) != 0;

    /// <summary>
    /// Sets the bit with OR or removes it with AND NOT, leaving the other days unchanged. For
    /// example, clearing Friday from Monday|Friday leaves Monday. The result goes through the
    /// FullBackupWeekdays or PartialBackupWeekdays setter, which notifies only if the mask changed.
    /// </summary>
    private static Days SetDay(Days days, Days day, bool value) => value ? days | day : days & ~day;

    public TenantItem Tenant
    {
      get { return _backupJobDefinitionItem.Tenant; }
    }

    public DateTime? PartialScheduledTime
    {
      get { return _backupJobDefinitionItem.PartialScheduledTime; }
      set
      {
        if (_backupJobDefinitionItem.PartialScheduledTime != value )
        {
          _backupJobDefinitionItem.PartialScheduledTime = value;
          NotifyPropertyChanged( "PartialScheduledTime" );
        }
      }
    }

    /// <summary>
    /// set the result value of the job
    /// </summary>
    public Result? Result
    {
      get { return _backupJobDefinitionItem.Result; }
      set
      {
        if (_backupJobDefinitionItem.Result != value)
        {
          _backupJobDefinitionItem.Result = value;
          // StateDescription is raised as well, because a Working result changes its text.
          NotifyPropertyChanged("Result", "StateDescription");
        }
      }
    }

    public State State
    {
      get { return _backupJobDefinitionItem.State; }
      set
      {
        if (_backupJobDefinitionItem.State != value)
        {
          _backupJobDefinitionItem.State = value;
          NotifyPropertyChanged("State");
        }
      }
    }

    public DateTime? TimeStampBackupReady
    {
      get { return _backupJobDefinitionItem.TimeStampBackupReady; }
      set
      {
        if (_backupJobDefinitionItem.TimeStampBackupReady != value)
        {
          _backupJobDefinitionItem.TimeStampBackupReady = value;
          NotifyPropertyChanged("TimeStampBackupReady");
        }
      }
    }

    public bool IsEnabled
    {
      get { return _backupJobDefinitionItem.Param.HasFlag( Server.Infrastructure.Models.TabBackupjob.Param.Enabled ); }
      set
      {
        // Clears or sets only the Enabled bit and keeps the other Param flags. The notification is
        // raised even when the bit was already in the requested state.
        if (!value)
          _backupJobDefinitionItem.Param = _backupJobDefinitionItem.Param & ~Server.Infrastructure.Models.TabBackupjob.Param.Enabled;
        else
          _backupJobDefinitionItem.Param = _backupJobDefinitionItem.Param | Server.Infrastructure.Models.TabBackupjob.Param.Enabled;

        NotifyPropertyChanged( "IsEnabled" );
      }
    }

    public string StateDescription
    {
      // Checks conditions in a fixed order and returns the first match: group job, then the
      // Canceled flag, then a Working result, then the StartImmediately flag. Otherwise it returns
      // the see-details text when HasDetails is true, or the not-executed text when HasDetails is
      // false or null. For example, a canceled job whose result is still Working shows the
      // canceled text.
      get
      {
        if ( IsGroupJob )
          return ResHelper<Res>.Get( "DefaultView.BackupGroupJobSeeClients" );

        if ( Param.HasFlag( Server.Infrastructure.Models.TabBackupjob.Param.Canceled ) )
          return ResHelper<Res>.Get( "DefaultView.JobParamStateCanceled" );

        if ( Result == Server.Infrastructure.Models.TabBackupjob.Result.Working )
          return ResHelper<Res>.Get( "DefaultView.JobParamStateWorking" );

        if ( Param.HasFlag( Server.Infrastructure.Models.TabBackupjob.Param.StartImmediately ) )
          return ResHelper<Res>.Get( "DefaultView.StartImmediately" );

        return HasDetails == true ? ResHelper<Controls.Resources.Res>.Get( "Common.SeeDetails" ) : ResHelper<Res>.Get( "DefaultView.BackupJobItemResultNotExecutedYet" );
      }
    }

    /// <summary>
    ///  get/set the time stamp of the job
    /// </summary>
    public DateTime? Date
    {
      // Reads and writes the same stored timestamp as TimeStampBackupReady, but raises only
      // "Date".
      get { return _backupJobDefinitionItem.TimeStampBackupReady; }
      set
      {
        if (_backupJobDefinitionItem.TimeStampBackupReady != value)
        {
          _backupJobDefinitionItem.TimeStampBackupReady = value;
          NotifyPropertyChanged("Date");
        }
      }
    }


    /// <summary>
    /// true if job is a groupjob
    /// </summary>
    public bool IsGroupJob
    {
      get { return _backupJobDefinitionItem.IsGroupJob; }
      set
      {
        if (_backupJobDefinitionItem.IsGroupJob != value)
        {
          _backupJobDefinitionItem.IsGroupJob = value;
          NotifyPropertyChanged("IsGroupJob");
        }
      }
    }

    /// <summary>
    /// The name of the group the job belongs to
    /// </summary>
    public string GroupName
    {
      // Returns the converter's text for the stored group name and group type, not the raw stored
      // name that the setter compares against.
      get { return GroupNameConverter.Convert(_backupJobDefinitionItem.GroupName, _backupJobDefinitionItem.GroupType); }
      set
      {
        if (_backupJobDefinitionItem.GroupName != value)
        {
          _backupJobDefinitionItem.GroupName = value;
          NotifyPropertyChanged("GroupName");
        }
      }
    }

    /// <summary>
    /// Target of job: either the groupName or the machineName
    /// </summary>
    public string Target {get { return string.IsNullOrEmpty(GroupName) ? MachineName : GroupName; }}

    /// <summary>
    /// Cache for Extend. Null means it has not been built yet or was cleared by the Files setter.
    /// </summary>
    private string _extend;
    public string Extend
    {
      get
      {
        if (_extend == null)
        {
          // Keeps only entries of type Targetfile, strips placeholders from each file name, and
          // joins the names with a comma and a space.
          _extend = Files.Where(file => file.Type == BackupFileType.Targetfile).Select(file => RemovePlaceHoldersConverter.Convert(file.FileName))
            .Join(", ", false);

          // Text longer than 200 characters is cut to its first 200 characters plus "...", so a
          // 250-character list becomes 203 characters. The cut can fall in the middle of a file
          // name.
          if (_extend.Length > 200)
            _extend = _extend.Substring(0, 200) + "...";
        }
        return _extend;
      }
    }

    /// <summary>
    /// Created once and never replaced, so bindings to Protocols always see the same collection
    /// instance.
    /// </summary>
    private readonly ObservableCollectionEx<BackupItem> _protocols = new ObservableCollectionEx<BackupItem>();

    public ObservableCollectionEx<BackupItem> Protocols
    {
      get { return _protocols; }
    }

    /// <summary>
    /// Can be called again with other settings. It looks up the alias using ServerName from the
    /// current item, so the item must already be set.
    /// </summary>
    public void SetAlias(IAdminSettings settings)
    {
      Alias = settings.GetServerAlias(ServerName);
    }

    public string ImageSource
    {
      // Requires the application resource "Vellenia-Glyph-Backup"; the looked-up object is returned
      // through ToString.
      get { return Application.Current.Resources["Vellenia-Glyph-Backup"].ToString(); }
    }
    public string JobTypeString
    {
      // Uses the backup job dialog title resource as the label for this job type.
      get { return ResHelper<Res>.Get("BackupJobDialog.Title"); }
    }
  }
}
