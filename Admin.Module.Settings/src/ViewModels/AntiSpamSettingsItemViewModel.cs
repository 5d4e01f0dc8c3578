/*
 * Wraps an AntiSpamSettings object so the UI can bind to its Enabled flag and two prefix strings.
 * Each property reads and writes straight through to the wrapped object and raises change
 * notification only when the value actually differs. Replacing the wrapped object raises a
 * notification for AntiSpamSettings only, not for the properties that read from it.
 */
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings.ViewModels
{
  /// <summary>
  ///   Class AntiSpamSettingsItemViewModel.
  /// </summary>
  public sealed class AntiSpamSettingsItemViewModel : ViewModelBase
  {
    private AntiSpamSettings _antiSpamSettings;

    public AntiSpamSettings AntiSpamSettings
    {
      get => _antiSpamSettings;
      set
      {
        if (_antiSpamSettings != value)
        {
          _antiSpamSettings = value;
          NotifyPropertyChanged(nameof(AntiSpamSettings));
        }
      }
    }

    /// <summary>
    /// These getters dereference _antiSpamSettings, so the constructor argument must not be null
    /// before a binding reads them.
    /// </summary>
    public bool? Enabled
    {
      get => _antiSpamSettings.Enabled;
      set
      {
        if (_antiSpamSettings.Enabled != value)
        {
          _antiSpamSettings.Enabled = value;
          NotifyPropertyChanged(nameof(Enabled));
        }
      }
    }

    public string PossibleSpamPrefix
    {
      get => _antiSpamSettings.PossibleSpamPrefix;
      set
      {
        if (_antiSpamSettings.PossibleSpamPrefix != value)
        {
          _antiSpamSettings.PossibleSpamPrefix = value;
          NotifyPropertyChanged(nameof(PossibleSpamPrefix));
        }
      }
    }

    public string SpamPrefix
    {
      get => _antiSpamSettings.SpamPrefix;
      set
      {
        if (_antiSpamSettings.SpamPrefix != value)
        {
          _antiSpamSettings.SpamPrefix = value;
          NotifyPropertyChanged(nameof(SpamPrefix) );
        }
      }
    }

    /// <summary>
    /// Assigning through the property setter raises a notification, which no handler can receive
    /// yet at construction time.
    /// </summary>
    public AntiSpamSettingsItemViewModel(AntiSpamSettings item)
    {
      AntiSpamSettings = item;
    }
  }
}
