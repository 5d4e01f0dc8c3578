using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Linux;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Linux.ViewModels
{
    /// <summary>
    /// The edited copy of the Squid settings. The blacklist is edited as item view models that
    /// wrap the settings' own items.
    /// </summary>
    public sealed class SquidSettingsViewModel : ViewModelBase
    {
        private readonly SquidSettings _settings;

        public ObservableCollectionEx<SquidBlacklistItemViewModel> BlacklistItems { get; private set; }

        /// <summary>
        /// Writes the current list back first, so the diff and the apply see the items that were
        /// added, imported or flagged.
        /// </summary>
        public SquidSettings Settings
        {
            get
            {
                _settings.Blacklist = BlacklistItems.Select(item => item.ExcludeItem).ToList();
                return _settings;
            }
        }

        public SquidSettingsViewModel(SquidSettings settings)
        {
            _settings = settings;
            BlacklistItems = new ObservableCollectionEx<SquidBlacklistItemViewModel>(settings.Blacklist.Select(item => new SquidBlacklistItemViewModel(item)));
        }
    }
}
