/*
 * Wraps one ExchangeSettings object for binding. Each property reads and writes straight through
 * to that object or to its BasicSettings, ScanParams and ProxySettings members, and raises a
 * change notification only when the value differs. ActionOnVirus is a derived view: it folds three
 * separate ScanParams action fields into one ExchangeScanParamAction choice and splits that choice
 * back into those fields on write. Most getters dereference the nested objects directly, so they
 * expect BasicSettings, ScanParams and ProxySettings to be set before binding.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Exchange;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ExchangeManager.ViewModels
{
  public sealed class ExchangeSettingsViewModel : ViewModelBase
  {
    #region Private members

    /// <summary>
    /// The single shared model that every forwarding property below reads and mutates in place.
    /// </summary>
    private ExchangeSettings _exchangeSettingsViewItem;

    #endregion

    #region Public properties
    
    /// <summary>
    /// Replacing the wrapped object announces only this property; the forwarding properties are not
    /// re-raised by this setter.
    /// </summary>
    public ExchangeSettings ExchangeSettingsViewItem
    {
      get => _exchangeSettingsViewItem;
      set
      {
        if (_exchangeSettingsViewItem == value) return;
        _exchangeSettingsViewItem = value;
        NotifyPropertyChanged(nameof(ExchangeSettingsViewItem));
      }
    }

    public bool? EnableOnAccessScan
    {
      get => _exchangeSettingsViewItem.BasicSettings.EnableProActiveScan;
      set
      {
        if (_exchangeSettingsViewItem.BasicSettings.EnableProActiveScan == value) return;
        // Enabling writes -1 to OnAccessLowerAgeLimit, while false or null writes 0. Only
        // EnableOnAccessScan is notified, although two model fields change.
        _exchangeSettingsViewItem.OnAccessLowerAgeLimit = value == true ? -1 : 0;
        _exchangeSettingsViewItem.BasicSettings.EnableProActiveScan = value;
        NotifyPropertyChanged(nameof(EnableOnAccessScan));
      }
    }

    // BasicSettings

    public ExchangeBasicSettingsParam BasicSettings
    {
      get => _exchangeSettingsViewItem.BasicSettings;
      set
      {
        if (_exchangeSettingsViewItem.BasicSettings == value) return;
        _exchangeSettingsViewItem.BasicSettings = value;
        NotifyPropertyChanged(nameof(BasicSettings));
      }
    }

    // ScanParams

    public ScanParam ScanParams
    {
      get => _exchangeSettingsViewItem.ScanParams;
      set
      {
        if (_exchangeSettingsViewItem.ScanParams == value) return;
        _exchangeSettingsViewItem.ScanParams = value;
        NotifyPropertyChanged(nameof(ScanParams));
      }
    }

    public ScanParamEngines? Engines
    {
      get => _exchangeSettingsViewItem.ScanParams.Engines;
      set
      {
        if (_exchangeSettingsViewItem.ScanParams.Engines == value) return;
        _exchangeSettingsViewItem.ScanParams.Engines = value;
        NotifyPropertyChanged(nameof(Engines));
      }
    }

    public ScanParamFileType? FileType
    {
      get => _exchangeSettingsViewItem.ScanParams.FileType;
      set
      {
        if (_exchangeSettingsViewItem.ScanParams.FileType == value) return;
        _exchangeSettingsViewItem.ScanParams.FileType = value;
        NotifyPropertyChanged(nameof(FileType));
      }
    }

    public bool? UseHeuristic
    {
      get => _exchangeSettingsViewItem.ScanParams.UseHeuristic;
      set
      {
        if (_exchangeSettingsViewItem.ScanParams.UseHeuristic == value) return;
        _exchangeSettingsViewItem.ScanParams.UseHeuristic = value;
        NotifyPropertyChanged(nameof(UseHeuristic));
      }
    }

    public bool? ScanArchives
    {
      get => _exchangeSettingsViewItem.ScanParams.ScanArchives;
      set
      {
        if (_exchangeSettingsViewItem.ScanParams.ScanArchives == value) return;
        _exchangeSettingsViewItem.ScanParams.ScanArchives = value;
        NotifyPropertyChanged(nameof(ScanArchives));
      }
    }

    public bool? AutoUpdateProgramData
    {
      get => _exchangeSettingsViewItem.AutoUpdateProgramData;
      set
      {
        if (_exchangeSettingsViewItem.AutoUpdateProgramData == value) return;
        _exchangeSettingsViewItem.AutoUpdateProgramData = value;
        NotifyPropertyChanged(nameof(AutoUpdateProgramData));
      }
    }

    public bool? AutoUpdateSigs
    {
      get => _exchangeSettingsViewItem.AutoUpdateSigs;
      set
      {
        if (_exchangeSettingsViewItem.AutoUpdateSigs == value) return;
        _exchangeSettingsViewItem.AutoUpdateSigs = value;
        NotifyPropertyChanged(nameof(AutoUpdateSigs));
      }
    }
    
    public ProxySettings ProxySettings
    {
      get => _exchangeSettingsViewItem.ProxySettings;
      set
      {
        if (_exchangeSettingsViewItem.ProxySettings == value) return;
        _exchangeSettingsViewItem.ProxySettings = value;
        // HasProxySettingsUndef is computed from ProxySettings, so it is notified together with
        // it.
        NotifyPropertyChanged(nameof(ProxySettings), nameof(HasProxySettingsUndef));
      }
    }

    /// <summary>
    /// Read-only and derived, so its only notification comes from the ProxySettings setter.
    /// </summary>
    public bool HasProxySettingsUndef => _exchangeSettingsViewItem.ProxySettings.HasUndefs;

    /// <summary>
    /// Maps a combination of ScanParams fields to one option and back. For example, Quarantine with
    /// archive action Quarantine reads as ItemsAndArchivesMovetoQuarantine, and Quarantine with any
    /// other archive action reads as ItemsAndArchivesMovetoQuarantineNoArchives.
    /// </summary>
    public ExchangeScanParamAction? ActionOnVirus
    {
      get
      {
        // This is the only getter in the class that tolerates a missing ScanParams, and it reports
        // no selection.
        if (ScanParams == null) return null;
        switch (ScanParams.ActionOnVirus)
        {
          case ScanParamActionOnVirus.Quarantine:
            return ScanParams.ActionOnInfectedArchive == ScanParamActionOnInfectedArchive.Quarantine
              ? ExchangeScanParamAction.ItemsAndArchivesMovetoQuarantine
              : ExchangeScanParamAction.ItemsAndArchivesMovetoQuarantineNoArchives;
          case ScanParamActionOnVirus.Clean:
            return ExchangeScanParamAction.ItemsAndArchivesAttemptToCleanViruses;
          case ScanParamActionOnVirus.None:
            return ExchangeScanParamAction.ItemsAndArchivesNoAction;
          // Under Log, ActionOnVirusRemovalFailed picks the option. For example, Log with Delete
          // yields ItemsAttemptToCleanVirusesDeleteIfFailedCleaning.
          case ScanParamActionOnVirus.Log:
          {
            if (ScanParams.ActionOnVirusRemovalFailed == ScanParamActionOnVirusRemovalFailed.Quarantine)
              return ExchangeScanParamAction.ItemsAttemptToCleanVirusesQuarantineIfFailedCleaning;
            if (ScanParams.ActionOnVirusRemovalFailed == ScanParamActionOnVirusRemovalFailed.Delete)
              return ExchangeScanParamAction.ItemsAttemptToCleanVirusesDeleteIfFailedCleaning;
            if (ScanParams.ActionOnVirusRemovalFailed == ScanParamActionOnVirusRemovalFailed.None)
              return ExchangeScanParamAction.ItemsAttemptToCleanVirusesDeleteNoActionIfFailedCleaning;
            // A Log value paired with any removal-failed value other than the three handled ones
            // has no matching option.
            return null;
          }
          default: return null;
        }
      }
      set
      {
        // Compares against the derived getter rather than a stored field, so choosing the option
        // already shown writes nothing.
        if (ActionOnVirus == value) return;
        // A null value or an unlisted enum value matches no case, so the model is left unchanged,
        // but the notification below still fires.
        switch (value)
        {
          case ExchangeScanParamAction.ItemsAndArchivesMovetoQuarantine:
            // The Quarantine, Clean and None cases leave ActionOnVirusRemovalFailed untouched,
            // because the getter consults it only under Log.
            ScanParams.ActionOnVirus = ScanParamActionOnVirus.Quarantine;
            ScanParams.ActionOnInfectedArchive = ScanParamActionOnInfectedArchive.Quarantine;
            break;
          case ExchangeScanParamAction.ItemsAndArchivesMovetoQuarantineNoArchives:
            ScanParams.ActionOnVirus = ScanParamActionOnVirus.Quarantine;
            // Every case except the first writes archive action None. Reading back then gives the
            // same option, for example Quarantine with None maps to the NoArchives variant.
            ScanParams.ActionOnInfectedArchive = ScanParamActionOnInfectedArchive.None;
            break;
          case ExchangeScanParamAction.ItemsAndArchivesAttemptToCleanViruses:
            ScanParams.ActionOnVirus = ScanParamActionOnVirus.Clean;
            ScanParams.ActionOnInfectedArchive = ScanParamActionOnInfectedArchive.None;
            break;
          case ExchangeScanParamAction.ItemsAndArchivesNoAction:
            ScanParams.ActionOnVirus = ScanParamActionOnVirus.None;
            ScanParams.ActionOnInfectedArchive = ScanParamActionOnInfectedArchive.None;
            break;
          // The Log cases set all three fields, so the getter's Log branch reads back exactly the
          // chosen option.
          case ExchangeScanParamAction.ItemsAttemptToCleanVirusesQuarantineIfFailedCleaning:
            ScanParams.ActionOnVirus = ScanParamActionOnVirus.Log;
            ScanParams.ActionOnVirusRemovalFailed = ScanParamActionOnVirusRemovalFailed.Quarantine;
            ScanParams.ActionOnInfectedArchive = ScanParamActionOnInfectedArchive.None;
            break;
          case ExchangeScanParamAction.ItemsAttemptToCleanVirusesDeleteIfFailedCleaning:
            ScanParams.ActionOnVirus = ScanParamActionOnVirus.Log;
            ScanParams.ActionOnVirusRemovalFailed = ScanParamActionOnVirusRemovalFailed.Delete;
            ScanParams.ActionOnInfectedArchive = ScanParamActionOnInfectedArchive.None;
            break;
          case ExchangeScanParamAction.ItemsAttemptToCleanVirusesDeleteNoActionIfFailedCleaning:
            ScanParams.ActionOnVirus = ScanParamActionOnVirus.Log;
            ScanParams.ActionOnVirusRemovalFailed = ScanParamActionOnVirusRemovalFailed.None;
            ScanParams.ActionOnInfectedArchive = ScanParamActionOnInfectedArchive.None;
            break;
        }
        // Only ActionOnVirus is announced. The underlying ScanParams fields change without their
        // own notifications.
        NotifyPropertyChanged(nameof(ActionOnVirus));
      }
    }

    #endregion

    #region Constructors

    /// <summary>
    /// Keeps the given instance as is, so edits made through this view model change the caller's
    /// object directly.
    /// </summary>
    public ExchangeSettingsViewModel(ExchangeSettings item)
    {
      _exchangeSettingsViewItem = item;
    }

    #endregion
  }
}
