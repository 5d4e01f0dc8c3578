using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Exchange;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ExchangeManager.ViewModels
{
  /// <summary>
  /// The edited copy of the Exchange anti-spam settings. The white- and blacklist are edited as
  /// item view models that wrap the settings' own items.
  /// </summary>
  public sealed class AntiSpamSettingsViewModel : ViewModelBase
  {
    private readonly AntiSpamSettings _antiSpamSettings;

    public ObservableCollectionEx<AntiSpamListItemViewModel> WhitelistItems { get; private set; }

    public ObservableCollectionEx<AntiSpamListItemViewModel> BlacklistItems { get; private set; }

    /// <summary>
    /// Writes the current lists back first, so the diff and the apply see the items that the
    /// list dialogs added or flagged.
    /// </summary>
    public AntiSpamSettings AntiSpamSettings
    {
      get
      {
        _antiSpamSettings.WhitelistItems = WhitelistItems.Select(item => item.AntiSpamListItem).ToList();
        _antiSpamSettings.BlacklistItems = BlacklistItems.Select(item => item.AntiSpamListItem).ToList();
        return _antiSpamSettings;
      }
    }

    /// <summary>
    /// The defaults carry no lists; they start empty here.
    /// </summary>
    public AntiSpamSettingsViewModel(AntiSpamSettings settings)
    {
      _antiSpamSettings = settings;
      WhitelistItems = new ObservableCollectionEx<AntiSpamListItemViewModel>(
        (settings.WhitelistItems ?? Enumerable.Empty<AntiSpamListItem>()).Select(item => new AntiSpamListItemViewModel(item)));
      BlacklistItems = new ObservableCollectionEx<AntiSpamListItemViewModel>(
        (settings.BlacklistItems ?? Enumerable.Empty<AntiSpamListItem>()).Select(item => new AntiSpamListItemViewModel(item)));
    }
  }
}
