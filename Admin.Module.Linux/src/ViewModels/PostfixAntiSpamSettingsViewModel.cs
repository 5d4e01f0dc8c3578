using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Linux;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Linux.ViewModels
{
    /// <summary>
    /// The edited copy of the Postfix anti-spam settings. The two lists are edited as item view
    /// models that wrap the settings' own items.
    /// </summary>
    public sealed class PostfixAntiSpamSettingsViewModel : ViewModelBase
    {
        private readonly PostfixAntiSpamSettings _settings;

        public ObservableCollectionEx<AntiSpamListItemViewModel> BlacklistItems { get; private set; }

        public ObservableCollectionEx<AntiSpamListItemViewModel> WhitelistItems { get; private set; }

        /// <summary>
        /// Writes the current lists back first, so the diff and the apply see the items that the
        /// list dialogs added or flagged.
        /// </summary>
        public PostfixAntiSpamSettings Settings
        {
            get
            {
                _settings.BlacklistItems = BlacklistItems.Select(item => item.AntiSpamListItem).ToList();
                _settings.WhitelistItems = WhitelistItems.Select(item => item.AntiSpamListItem).ToList();
                return _settings;
            }
        }

        public PostfixAntiSpamSettingsViewModel(PostfixAntiSpamSettings settings)
        {
            _settings = settings;
            BlacklistItems = new ObservableCollectionEx<AntiSpamListItemViewModel>(settings.BlacklistItems.Select(item => new AntiSpamListItemViewModel(item)));
            WhitelistItems = new ObservableCollectionEx<AntiSpamListItemViewModel>(settings.WhitelistItems.Select(item => new AntiSpamListItemViewModel(item)));
        }
    }
}
