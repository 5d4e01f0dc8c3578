/*
 * Presents one JobItem record to a WPF view for display and editing. Almost every property reads
 * and writes straight through to the wrapped item and raises change notifications, some also for
 * derived properties such as StateDescription or Extend. The folder list is parsed lazily from the
 * item's JobFolders string into an observable collection, and every change to that collection is
 * joined back into the string, using "||" for the two Exchange job types and "|" for the others.
 * Replacing JobItem drops that cached collection so it is rebuilt from the new item. Display text
 * such as StateDescription, Extend, JobTypeString and ImageSource is worked out again on each read
 * from JobType, State, Target and the counters.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls.Behaviors;
using Dalnolio.AntiVirus.Business.Admin.Controls.Converters;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Jobs.Converters;
using Dalnolio.AntiVirus.Business.Admin.Module.Jobs.Resources;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using ControlsRes = Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Jobs.ViewModels
{
  public sealed class ScanJobViewModel : ValidationViewModel, IJobItemViewModel, IUniqueID
  {
    private const string ExchangeJobFolderSepeator = "||";
    private const string DesktopJobFolderSepeator = "|";

    public JobItemType JobItemType { get; private set; }
    public string Alias { get; private set; }
    /// <summary>
    /// Joins the parts with no separator. For example, ID 5 on server "SRV" gives "5SRVscanjob".
    /// </summary>
    public string UniqueID => ID.ToString() + ServerName.ToString() + "scanjob";

    public JobItem JobItem
    {
      get
      {
        return this._jobItem;
      }
      set
      {
        if (this._jobItem == value)
          return;
        // The old folder collection is unhooked and dropped so the next JobFolders read rebuilds
        // it from the new item. If it stayed hooked, edits made to the old collection would be
        // joined into the new item's JobFolders string.
        this._jobItem = value;
        if (this._jobFolders != null)
        {
          this._jobFolders.CollectionChanged -= new NotifyCollectionChangedEventHandler(this.OnJobFoldersChanged);
          this._jobFolders = null;
        }
        // JobFolders is raised as well so that bindings read the property again and trigger that
        // rebuild.
        this.NotifyPropertyChanged("JobItem", "JobFolders");
      }
    }

    public bool IsEnabled
    {
      get
      {
        return this.JobParam.IsEnabled.GetValueOrDefault();
      }
      set
      {
        bool? isEnabled = this.JobParam.IsEnabled;
        // This returns only when a value is stored and it equals the new one. So setting false
        // over a null value still stores an explicit false, even though the getter already
        // reported false.
        if ((isEnabled.GetValueOrDefault() == value ? (!isEnabled.HasValue ? 0 : 1) : 0) != 0)
          return;
        this.JobParam.IsEnabled = new bool?(value);
        this.NotifyPropertyChanged("IsEnabled");
      }
    }

    public IDParam IDParam
    {
      get
      {
        return this._jobItem.IDParam;
      }
    }

    public int ID
    {
      get
      {
        return this._jobItem.ID;
      }
      set
      {
        if (this._jobItem.ID == value)
          return;
        this._jobItem.ID = value;
        this.NotifyPropertyChanged("ID");
      }
    }

    public string ServerName
    {
      get
      {
        return this._jobItem.ServerName;
      }
      set
      {
        if (!(this._jobItem.ServerName != value))
          return;
        this._jobItem.ServerName = value;
        this.NotifyPropertyChanged("ServerName");
      }
    }

    public string UserContextUserName
    {
      get
      {
        return this._jobItem.UserContextUserName;
      }
      set
      {
        if (!(this._jobItem.UserContextUserName != value))
          return;
        this._jobItem.UserContextUserName = value;
        this.NotifyPropertyChanged("UserContextUserName");
      }
    }

    public bool HasUserContextPasswordChanged { get; private set; }

    public string UserContextPassword
    {
      get
      {
        return this._jobItem.UserContextPassword;
      }
      set
      {
        if (!(this._jobItem.UserContextPassword != value))
          return;
        // The flag is set on any real change and is never cleared in this class. It marks the
        // password as edited since this view model was built.
        this.HasUserContextPasswordChanged = true;
        this._jobItem.UserContextPassword = value;
        this.NotifyPropertyChanged("UserContextPassword");
      }
    }

    public DateTime? Date
    {
      get
      {
        return this._jobItem.Date;
      }
      set
      {
        if (this._jobItem.Date == value)
          return;
        this._jobItem.Date = value;
        this.NotifyPropertyChanged("Date");
      }
    }

    public DateTime? StartDate
    {
      get
      {
        return this._jobItem.StartDate;
      }
      set
      {
        if (this._jobItem.StartDate == value)
          return;
        this._jobItem.StartDate = value;
        this.NotifyPropertyChanged("StartDate");
      }
    }

    public string Directory
    {
      get
      {
        return this._jobItem.Directory;
      }
      set
      {
        if (!(this._jobItem.Directory != value))
          return;
        this._jobItem.Directory = value;
        this.NotifyPropertyChanged("Directory");
      }
    }

    public int? ErrorType
    {
      get
      {
        return this._jobItem.Error;
      }
      set
      {
        if (this._jobItem.Error == value)
          return;
        this._jobItem.Error = value;
        this.NotifyPropertyChanged("ErrorType");
      }
    }

    public TenantItem Tenant
    {
      get
      {
        return this._jobItem.Tenant;
      }
    }

    public int? FilesToScan
    {
      get
      {
        return this._jobItem.FilesToScan;
      }
      set
      {
        if (this._jobItem.FilesToScan == value)
          return;
        this._jobItem.FilesToScan = value;
        // StateDescription depends on FilesToScan for the Working percentage, so bindings to it
        // are refreshed too. Infected and Scanned do the same for the Ready text.
        this.NotifyPropertyChanged("FilesToScan", "StateDescription");
      }
    }

    public int? Infected
    {
      get
      {
        return this._jobItem.Infected;
      }
      set
      {
        if (this._jobItem.Infected == value)
          return;
        this._jobItem.Infected = value;
        this.NotifyPropertyChanged("Infected", "StateDescription");
      }
    }

    public bool IsGroupJob
    {
      get
      {
        // A job counts as a group job when its MotherID points at its own ID. A null MotherID
        // means it is not a group job.
        int? motherId = this._jobItem.MotherID;
        if (!motherId.HasValue)
          return false;
        motherId = this._jobItem.MotherID;
        return motherId.GetValueOrDefault() == this._jobItem.ID;
      }
    }

    public IntervalParam Interval
    {
      get
      {
        return this._jobItem.Interval;
      }
      set
      {
        if (this._jobItem.Interval == value)
          return;
        this._jobItem.Interval = value;
        // ScheduleMode is read from Interval.Interval, so replacing the Interval object also
        // changes ScheduleMode, and each setter raises the other.
        this.NotifyPropertyChanged("Interval", "ScheduleMode");
      }
    }

    public IntervalParamExecuteMode ScheduleMode
    {
      get
      {
        return this._jobItem.Interval.Interval;
      }
      set
      {
        if (this._jobItem.Interval.Interval == value)
          return;
        this._jobItem.Interval.Interval = value;
        this.NotifyPropertyChanged("ScheduleMode", "Interval");
      }
    }

    public bool? UseStartTime
    {
      get
      {
        return this._jobItem.Interval.UseStartTime;
      }
      set
      {
        if (this._jobItem.Interval.UseStartTime == value)
          return;
        this._jobItem.Interval.UseStartTime = value;
        this.NotifyPropertyChanged("UseStartTime");
      }
    }

    [Rule(typeof (Res), "ScanJobDialog.ProvideFolders")]
    public ObservableCollectionEx<string> JobFolders
    {
      get
      {
        if (this._jobFolders == null)
        {
          if (this._jobItem.JobFolders == null)
          {
            this._jobFolders = new ObservableCollectionEx<string>();
          }
          else
          {
            // Exchange jobs split on "||" and keep empty entries, so "A||" gives "A" and "". Other
            // jobs split on "|" and drop empty entries, so "C:\a||C:\b|" gives "C:\a" and "C:\b".
            this._jobFolders = this.JobType != TabJob.Type.BackupExchangeOnce && this.JobType != TabJob.Type.BackupExchangePeriodic ? new ObservableCollectionEx<string>(this._jobItem.JobFolders.Split(new string[1]
            {
              "|"
            }, StringSplitOptions.RemoveEmptyEntries)) : new ObservableCollectionEx<string>(this._jobItem.JobFolders.Split(new string[1]
            {
              "||"
            }, StringSplitOptions.None));
          }
          // The handler is attached once, when the collection is created. It is detached only in
          // the JobItem setter.
          this._jobFolders.CollectionChanged += new NotifyCollectionChangedEventHandler(this.OnJobFoldersChanged);
        }
        return this._jobFolders;
      }
    }

    private void OnJobFoldersChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      // The separator is chosen from JobType at the time of each change. For non-Exchange jobs,
      // empty folder entries survive in the collection but are dropped again when the string is
      // next split.
      if (this.JobType == TabJob.Type.BackupExchangeOnce || this.JobType == TabJob.Type.BackupExchangePeriodic)
        this._jobItem.JobFolders = EnumerableExtensions.Join(this.JobFolders, "||", false);
      else
        this._jobItem.JobFolders = EnumerableExtensions.Join(this.JobFolders, "|", false);
      // Extend's non-Exchange summary is built from the folder list, so it is refreshed on every
      // edit.
      this.NotifyPropertyChanged("Extend");
    }

    public JobParam JobParam
    {
      get
      {
        return this._jobItem.JobParam;
      }
      set
      {
        if (this._jobItem.JobParam == value)
          return;
        this._jobItem.JobParam = value;
        this.NotifyPropertyChanged("JobParam");
      }
    }

    public TabJob.Type JobType
    {
      get
      {
        return this._jobItem.JobType;
      }
      set
      {
        if (this._jobItem.JobType == value)
          return;
        this._jobItem.JobType = value;
        this.NotifyPropertyChanged("JobType", "Extend");
      }
    }

    public string MachineName
    {
      get
      {
        if (!this.IsGroupJob)
          return this._jobItem.MachineName;
        // Group jobs show a localized label instead of the machine name, but the setter still
        // stores the raw name in the item.
        return ResHelper<ControlsRes>.Get("Common.JobParamStateGroupjob");
      }
      set
      {
        if (!(this._jobItem.MachineName != value))
          return;
        this._jobItem.MachineName = value;
        this.NotifyPropertyChanged("MachineName");
      }
    }

    public int? MotherID
    {
      get
      {
        return this._jobItem.MotherID;
      }
      set
      {
        if (this._jobItem.MotherID == value)
          return;
        this._jobItem.MotherID = value;
        this.NotifyPropertyChanged("MotherID");
      }
    }

    [LocalizableRequired(typeof (Res), "BackupJobDialog.ProvideJobName")]
    public string Name
    {
      get
      {
        return this._jobItem.Name;
      }
      set
      {
        if (!(this._jobItem.Name != value))
          return;
        this._jobItem.Name = value;
        this.NotifyPropertyChanged("Name");
      }
    }

    public string IntervalString
    {
      get
      {
        return ScanJobIntervalToLocalizedTextConverter.Convert(this);
      }
    }

    public DateTime? Periodic
    {
      get
      {
        // A null stored value is reported as the current time, so this getter never returns null.
        // The setter still compares against the stored value, which may be null.
        return new DateTime?(this._jobItem.Periodic ?? DateTime.Now);
      }
      set
      {
        if (this._jobItem.Periodic == value)
          return;
        this._jobItem.Periodic = value;
        this.NotifyPropertyChanged("Periodic");
      }
    }

    /// <summary>
    /// The time of day of Periodic, as the dialogs' time box sets it; the date, which holds a
    /// monthly job's day, is kept.
    /// </summary>
    public DateTime PeriodicTime
    {
      get { return this.Periodic.Value; }
      // Keeps the date part and takes the full time of day from value, seconds included. For
      // example, day 15 at 08:00 combined with a value at 14:30 gives day 15 at 14:30. If nothing
      // is stored, the date part is today, because it comes from the Periodic getter.
      set { this.Periodic = this.Periodic.Value.Date + value.TimeOfDay; }
    }

    public int? ScheduleMinutes
    {
      get
      {
        if (!this.Periodic.HasValue)
          return new int?();
        DateTime? periodic = this.Periodic;
        // Gives the minute of the stored time, or the current minute when nothing is stored.
        return periodic.HasValue ? new int?(periodic.GetValueOrDefault().Minute) : new int?();
      }
      set
      {
        int? scheduleMinutes = this.ScheduleMinutes;
        // This returns when value is null or equal to the current minute. Only a real non-null
        // change goes on.
        if ((scheduleMinutes.GetValueOrDefault() == value.GetValueOrDefault() && scheduleMinutes.HasValue == value.HasValue ? 0 : (value.HasValue ? 1 : 0)) == 0)
          return;
        // Rebuilds the time from the current year, month, day and hour, puts value in as the
        // minute and sets seconds to zero. For example, 08:15:42 with value 30 becomes 08:30:00. A
        // minute outside 0 to 59 makes the DateTime constructor throw ArgumentOutOfRangeException.
        this.Periodic = new DateTime?(new DateTime(this.Periodic.GetValueOrDefault().Year, this.Periodic.GetValueOrDefault().Month, this.Periodic.GetValueOrDefault().Day, this.Periodic.GetValueOrDefault().Hour, value.Value, 0));
        this.NotifyPropertyChanged("ScheduleMinutes", "Periodic");
      }
    }

    public PriorityParam PriorityParam
    {
      get
      {
        return this._jobItem.PriorityParam;
      }
      set
      {
        if (this._jobItem.PriorityParam == value)
          return;
        this._jobItem.PriorityParam = value;
        this.NotifyPropertyChanged("PriorityParam");
      }
    }

    public int? ReportID
    {
      get
      {
        return this._jobItem.ReportID;
      }
      set
      {
        if (this._jobItem.ReportID == value)
          return;
        this._jobItem.ReportID = value;
        this.NotifyPropertyChanged("ReportID");
      }
    }

    public int? Scanned
    {
      get
      {
        return this._jobItem.Scanned;
      }
      set
      {
        if (this._jobItem.Scanned == value)
          return;
        this._jobItem.Scanned = value;
        this.NotifyPropertyChanged("Scanned", "StateDescription");
      }
    }

    public bool? HasDetails
    {
      get
      {
        // Always wraps the item's HasLogs flag, so it is never null.
        return new bool?(this._jobItem.HasLogs);
      }
    }

    public ScanParam ScanParam
    {
      get
      {
        return this._jobItem.ScanParam;
      }
      set
      {
        if (this._jobItem.ScanParam == value)
          return;
        this._jobItem.ScanParam = value;
        this.NotifyPropertyChanged("ScanParam");
      }
    }

    public TabJob.State? State
    {
      get
      {
        return this._jobItem.State;
      }
      set
      {
        if (this._jobItem.State == value)
          return;
        this._jobItem.State = value;
        this.NotifyPropertyChanged("State", "StateDescription");
      }
    }

    public string GroupName
    {
      get
      {
        // Reads go through the converter together with GroupType, but the setter stores the raw
        // name. A value read back can therefore differ from the one written.
        return GroupNameConverter.Convert(this._jobItem.GroupName, this._jobItem.GroupType);
      }
      set
      {
        if (!(this._jobItem.GroupName != value))
          return;
        this._jobItem.GroupName = value;
        this.NotifyPropertyChanged("GroupName");
      }
    }

    public string StateDescription
    {
      get
      {
        // The parent of a group job shows the group text ahead of any state. A null MotherID never
        // equals the int ID, so such jobs fall through to the state switch.
        if (this.MotherID == this.IDParam.ID)
          return ResHelper<Res>.Get("DefaultView.BackupGroupJobSeeClients");
        TabJob.State? state = this.JobItem.State;
        if (state.HasValue)
        {
          switch (state.GetValueOrDefault())
          {
            case TabJob.State.Canceled:
              return ResHelper<Res>.Get("DefaultView.JobParamStateCanceled");
            case TabJob.State.Error:
              return ResHelper<Res>.Get("DefaultView.JobParamStateError");
            case TabJob.State.Executed:
              return ResHelper<Res>.Get("DefaultView.JobParamStateExecuted");
            case TabJob.State.Open:
            case TabJob.State.Waiting:
              return ResHelper<Res>.Get("DefaultView.JobParamStateOpen");
            case TabJob.State.Ready:
              // Exchange job types count mails, and the others count files, in both labels.
              string infectedLabel = this.JobType == TabJob.Type.BackupExchangeOnce || this.JobType == TabJob.Type.BackupExchangePeriodic ? ResHelper<Res>.Get("DefaultView.InfectedMails") : ResHelper<Res>.Get("DefaultView.infectedFiles");
              string scannedLabel = this.JobType == TabJob.Type.BackupExchangeOnce || this.JobType == TabJob.Type.BackupExchangePeriodic ? ResHelper<Res>.Get("DefaultView.scannedMails") : ResHelper<Res>.Get("DefaultView.scannedFiles");
              string format = ResHelper<Res>.Get("DefaultView.JobParamStateReady") +  " ({0} " + infectedLabel + ", {1} " + scannedLabel + ")";
              // The counts fill {0} and {1}, giving, for example, the Ready label followed by " (3
              // infected…, 120 scanned…)". A null count is formatted as an empty string.
              return string.Format(format, this.Infected, this.Scanned);
            case TabJob.State.Stopped:
              return ResHelper<Res>.Get("DefaultView.JobParamStateStop");
            case TabJob.State.Working:
              string workingText = ResHelper<Res>.Get("DefaultView.JobParamStateWorking");
              int? filesToScan = this.FilesToScan;
              string percentText;
              // A percentage is shown only when FilesToScan is above zero, which keeps the
              // division away from zero. A missing Scanned count counts as zero. The cast truncates, so 2
              // of 3 shows "66%", and 45 of 180 shows "25%". Nothing caps the result at 100.
              if (!(filesToScan.GetValueOrDefault() > 0 && filesToScan.HasValue))
              {
                percentText = "";
              }
              else
              {
                double percent = (double) this.Scanned.GetValueOrDefault() / (double) filesToScan.GetValueOrDefault() * 100.0;
                percentText = " (" + ((int) percent).ToString() + "%)";
              }
              return workingText + percentText;
          }
        }
        // Reached when State is null or has a value the switch does not list.
        return string.Empty;
      }
    }

    public TabJob.Target Target
    {
      get
      {
        return this._jobItem.Target;
      }
      set
      {
        if (this._jobItem.Target == value)
          return;
        this._jobItem.Target = value;
        // Extend depends on Target for non-Exchange jobs, so it is raised too.
        this.NotifyPropertyChanged("Target", "Extend");
      }
    }

    public string Extend
    {
      get
      {
        string summary = string.Empty;
        // Exchange jobs are summarised from this whole view model, and the others from the folder
        // list and Target. Reading Extend for a non-Exchange job therefore builds the folder
        // collection and hooks its handler.
        if (this.JobType == TabJob.Type.BackupExchangeOnce || this.JobType == TabJob.Type.BackupExchangePeriodic)
        {
          summary = TargetToLocalizedTextConverter.ExchangeConvertStatic(this);
        }
        else
        {
          summary = TargetToLocalizedTextConverter.ConvertStatic(this.JobFolders.ToList<string>(), this.Target);
        }
        // Summaries longer than 200 characters are cut to 200 and get "..." added, so the result
        // is at most 203 characters long.
        if (summary.Length > 200)
          summary = summary.Substring(0, 200) + "...";
        return summary;
      }
    }

    public string VirusName
    {
      get
      {
        return this._jobItem.VirusName;
      }
      set
      {
        if (!(this._jobItem.VirusName != value))
          return;
        this._jobItem.VirusName = value;
        this.NotifyPropertyChanged("VirusName");
      }
    }

    public ObservableCollectionEx<ScanJobLogItem> Protocols
    {
      get
      {
        return this._protocols;
      }
    }

    public ScanJobViewModel(IAdminSettings settings, JobItem scanjob)
    {
      this._jobItem = scanjob;
      // The rule passes when at least one folder is listed or Target is not Folders. It is
      // evaluated on each validation, so it reflects the current Target.
      this.AddRule("JobFolders", new ValidateRule(() =>
      {
        return this.JobFolders.Any<string>() || this.Target != TabJob.Target.Folders;
      }));
      this.JobItemType = JobItemType.Scan;
      // This must come after _jobItem is assigned, because SetAlias reads ServerName from the
      // item.
      this.SetAlias(settings);
    }

    public void SetAlias(IAdminSettings settings)
    {
      // Looks the alias up from the settings by the current server name. It can be called again
      // after ServerName or the settings change.
      this.Alias = settings.GetServerAlias(this.ServerName);
    }

    public string ImageSource
    {
      get
      {
        switch (this.JobType)
        {
          // Both one-off job types share one glyph and both periodic types share another. Any
          // other type gets a null image.
          case TabJob.Type.ScanOnce:
          case TabJob.Type.BackupExchangeOnce:
            return Application.Current.Resources["Vellenia-Glyph-Analysis_Search"].ToString();
          case TabJob.Type.ScanPeriodic:
          case TabJob.Type.BackupExchangePeriodic:
            return Application.Current.Resources["Vellenia-Glyph-Searchprotocol"].ToString();
          default:
            return null;
        }
      }
    }

    public bool IsNameValid()
    {
      // Runs the validation registered under the property name, here the required-name attribute
      // on Name.
      return this.Validate("Name");
    }

    public bool IsFoldersValid()
    {
      // Runs the validation registered for JobFolders, which includes the rule added in the
      // constructor.
      return this.Validate("JobFolders");
    }

    public string JobTypeString
    {
      get
      {
        switch (this.JobType)
        {
          case TabJob.Type.ScanOnce:
            return ResHelper<Res>.Get("ScanJobDialog.TitleOnce");
          case TabJob.Type.ScanPeriodic:
            return ResHelper<Res>.Get("ScanJobDialog.TitlePeriodic");
          case TabJob.Type.BackupExchangeOnce:
            return ResHelper<Res>.Get("ScanJobDialog.TitleExchangeOnce");
          case TabJob.Type.BackupExchangePeriodic:
            return ResHelper<Res>.Get("ScanJobDialog.TitleExchangePeriodic");
          default:
            // Job types without their own title get an empty string.
            return string.Empty;
        }
      }
    }

    /// <summary>
    /// The record that every delegating property reads and writes. Most getters dereference it, so
    /// it has to be set before they are used.
    /// </summary>
    private JobItem _jobItem;
    /// <summary>
    /// A lazily built cache of the split folder list. Null means the next JobFolders read rebuilds
    /// it from the item's string.
    /// </summary>
    private ObservableCollectionEx<string> _jobFolders;
    /// <summary>
    /// Created once and never replaced in this class, so bindings to Protocols always see the same
    /// instance.
    /// </summary>
    private readonly ObservableCollectionEx<ScanJobLogItem> _protocols = new ObservableCollectionEx<ScanJobLogItem>();
  }
}
