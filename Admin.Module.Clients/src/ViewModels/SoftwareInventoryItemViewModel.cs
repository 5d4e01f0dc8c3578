/*
 * Wraps a SoftwareInventoryItem record for display in client software lists. Most properties read
 * and write straight through to the record and raise a change only when the value differs, so the
 * record itself holds the data. A few values live only here: TenantName, IsExpandable and the
 * Updates collection of child rows. UniqueID, Alias, TenantId and InstalledString are read-only
 * and computed on each read.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls.Behaviors;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using System;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Clients.ViewModels
{
  public class SoftwareInventoryItemViewModel : ViewModelBase, IUniqueID
  {
    SoftwareInventoryItem _softwareInventoryItem;
    private readonly IAdminSettings _settings;

    #region UniqueID
    /// <summary>
    /// Joins the record's ID text and server name with no separator. For example, ID 42 on server
    /// srvA gives "42srvA", so the same ID on two servers yields different keys. It reads the
    /// current record each time.
    /// </summary>
    public string UniqueID
    {
      get
      {
        return _softwareInventoryItem.ID.ToString() + _softwareInventoryItem.ServerName;
      }
    } //Required for Binding UI elements toexact elements in CollectionControl
    #endregion

    public SoftwareInventoryItem SoftwareInventoryItem
    {
      get
      {
        return _softwareInventoryItem;
      }
      set
      {
        // Replacing the record raises the change only for this property; this setter does not tell
        // bound pass-through properties such as ProgramName to refresh.
        if (_softwareInventoryItem != value)
        {
          _softwareInventoryItem = value;
          NotifyPropertyChanged(nameof(SoftwareInventoryItem));
        }
      }
    }

    public DateTime? DateTime
    {
      get
      {
        return _softwareInventoryItem.DateTime;
      }
      set
      {
        if (_softwareInventoryItem.DateTime != value)
        {
          _softwareInventoryItem.DateTime = value;
          NotifyPropertyChanged(nameof(DateTime));
        }
      }
    }

    /// <summary>
    /// Being readonly, the collection instance never changes, so bindings to Updates stay attached;
    /// child rows are added or removed in place.
    /// </summary>
    private readonly ObservableCollectionEx<SoftwareInventoryItemViewModel> _updates = new ObservableCollectionEx<SoftwareInventoryItemViewModel>();

    public ObservableCollectionEx<SoftwareInventoryItemViewModel> Updates => _updates;

    /// <summary>
    /// Held on the view model, not on the record, and starts false.
    /// </summary>
    bool _isExpandable = false;
    public bool IsExpandable
    {
      get
      {
        return _isExpandable;
      }
      set
      {
        if (_isExpandable != value)
        {
          _isExpandable = value;
          NotifyPropertyChanged(nameof(IsExpandable));
        }
      }
    }


    public string ProgramName
    {
      get
      {
        return _softwareInventoryItem.ProgramName;
      } 
      set
      {
        if (_softwareInventoryItem.ProgramName != value)
        {
          _softwareInventoryItem.ProgramName = value;
          NotifyPropertyChanged(nameof(ProgramName));
        }
      }
    }

    public DateTime? InstallDate
    {
      get
      {
        return _softwareInventoryItem.InstallDate;
      }
      set
      {
        if (_softwareInventoryItem.InstallDate != value)
        {
          _softwareInventoryItem.InstallDate = value;
          NotifyPropertyChanged(nameof(InstallDate));
        }
      }
    }

    public bool IsUpdate
    {
      get
      {
        return _softwareInventoryItem.IsUpdate;
      }
      set
      {
        if (_softwareInventoryItem.IsUpdate != value)
        {
          _softwareInventoryItem.IsUpdate = value;
          NotifyPropertyChanged(nameof(IsUpdate));
        }
      }
    }

    public bool HasDetails
    {
      get
      {
        return _softwareInventoryItem.HasDetails;
      }
      set
      {
        if (_softwareInventoryItem.HasDetails != value)
        {
          _softwareInventoryItem.HasDetails = value;
          NotifyPropertyChanged(nameof(HasDetails));
        }
      }
    }

    public long TenantId
    {
      get
      {
        // A null TenantId on the record is reported as 0.
        return _softwareInventoryItem.TenantId ?? 0;
      }
    }

    public string MachineName
    {
      get
      {
        return _softwareInventoryItem.MachineName;
      }
      set
      {
        if (_softwareInventoryItem.MachineName != value)
        {
          _softwareInventoryItem.MachineName = value;
          NotifyPropertyChanged(nameof(MachineName));
        }
      }
    }

    public string Publisher
    {
      get
      {
        return _softwareInventoryItem.Publisher;
      }
      set
      {
        if (_softwareInventoryItem.Publisher != value)
        {
          _softwareInventoryItem.Publisher = value;
          NotifyPropertyChanged(nameof(Publisher));
        }
      }
    }

    public string ServerName
    {
      get
      {
        return _softwareInventoryItem.ServerName;
      }
      set
      {
        if (_softwareInventoryItem.ServerName != value)
        {
          _softwareInventoryItem.ServerName = value;
          NotifyPropertyChanged(nameof(ServerName));
        }
      }
    }

    public string Alias
    {
      // Looked up through the settings on every read and never notified, so a changed alias shows
      // only when a binding reads again.
      get { return _settings.GetServerAlias(_softwareInventoryItem.ServerName); }
    }

    /// <summary>
    /// Kept on the view model rather than the record, so whoever builds the item must set it.
    /// </summary>
    string _tenantName;
    public string TenantName
    {
      get
      {
        return _tenantName;
      }
      set
      {
        if (_tenantName != value)
        {
          _tenantName = value;
          NotifyPropertyChanged(nameof(TenantName));
        }
      }
    }

    public string UninstallString
    {
      get
      {
        return _softwareInventoryItem.UninstallString;
      }
      set
      {
        if (_softwareInventoryItem.UninstallString != value)
        {
          _softwareInventoryItem.UninstallString = value;
          NotifyPropertyChanged(nameof(UninstallString));
        }
      }
    }

    public string UserSid
    {
      get
      {
        return _softwareInventoryItem.UserSid;
      }
      set
      {
        if (_softwareInventoryItem.UserSid != value)
        {
          _softwareInventoryItem.UserSid = value;
          NotifyPropertyChanged(nameof(UserSid));
        }
      }
    }

    public string Version
    {
      get
      {
        return _softwareInventoryItem.Version;
      }
      set
      {
        if (_softwareInventoryItem.Version != value)
        {
          _softwareInventoryItem.Version = value;
          NotifyPropertyChanged(nameof(Version));
        }
      }
    }

    public string InstalledString
    {
      get
      {
        // Picks the localized Yes or No text from the shared Controls resources according to
        // Installed; no change is raised for it.
        return ResHelper<Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res>.Get(_softwareInventoryItem.Installed ? "Common.Yes" : "Common.No");
      }
    }

    public bool Installed
    {
      get { return _softwareInventoryItem.Installed; }
    }

    /// <summary>
    /// There is no null check. Every pass-through property dereferences item, so it must not be
    /// null, and Alias also needs settings.
    /// </summary>
    public SoftwareInventoryItemViewModel(SoftwareInventoryItem item, IAdminSettings settings)
    {
      _softwareInventoryItem = item;
      _settings = settings;
    }
  }
}
