/*
 * Wraps rollback settings, exposing the save count and a lazily built collection of
 * RollbackItemViewModel that mirrors the settings' RollbackItems list. Adding, removing or moving
 * entries in that collection replaces Settings.RollbackItems with a new list in the collection's
 * order.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ServerSettings;
using System.Linq;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.ViewModels
{
    public class RollbackSettingsViewModel : ViewModelBase
    {
        public RollbackSettings _settings;
        private readonly IAdminSettings _adminSettings;

        public RollbackSettings Settings
        {
            get { return _settings; }
        }

        public int? RollbackSaveCount
        {
            get
            {
                return _settings.RollbackSaveCount;
            }
            set
            {
                // A null count is stored as is; the comparison treats null and a number as
                // different.
                if (_settings.RollbackSaveCount != value)
                {
                    _settings.RollbackSaveCount = value;
                    NotifyPropertyChanged("RollbackSaveCount");
                }
            }
        }

        ObservableCollectionEx<RollbackItemViewModel> _rollbackItems;
        public ObservableCollectionEx<RollbackItemViewModel> RollbackItems
        {
            get
            {
                if (_rollbackItems == null)
                {
                    _rollbackItems = new ObservableCollectionEx<RollbackItemViewModel>();

                    _rollbackItems.AddRange(Settings.RollbackItems.Select(item =>
                    {
                        // Each entry gets the same admin settings so its SignatureItems can
                        // resolve server aliases.
                        return new RollbackItemViewModel(item, _adminSettings);
                    }));

                    // Hooked after the initial AddRange, so building the collection does not
                    // itself rewrite the settings list.
                    _rollbackItems.CollectionChanged += (a, b) =>
                    {
                        Settings.RollbackItems = _rollbackItems.Select(item => item.Item).ToList();
                    };
                }
                return _rollbackItems;
            }
        }

        public RollbackSettingsViewModel(RollbackSettings settings, IAdminSettings adminSettings)
        {
            _settings = settings;
            _adminSettings = adminSettings;
        }
    }
}
