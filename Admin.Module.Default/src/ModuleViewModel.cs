/*
 * Holds whether a module of a given ModuleType is shown by combining a stored flag with a check
 * against the capabilities of the currently selected servers. The servers come from the injected
 * settings' Server map, narrowed to the keys in SelectedServers. Assigning SelectedServers raises
 * a change notice for IsVisible, so bindings re-read the computed value. A module built with
 * Capabilities.None ignores server capabilities entirely.
 */
using System.Collections.Generic;
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Modules;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels
{
    public sealed class ModuleViewModel : ViewModelBase
    {
        private bool _isVisible;
        private readonly Capabilities _capabilities;
        private readonly IAdminServiceSettings _serviceSettings;

        public ModuleViewModel(ModuleType type, IAdminServiceSettings serviceSettings, Capabilities capabilities = Capabilities.None)
        {
            _serviceSettings = serviceSettings;
            _capabilities = capabilities;

            Type = type;
        }

        public bool IsVisible
        {
            get
            {
                // With no selection at all, the stored flag is returned as is, so the capability
                // filter only applies once SelectedServers has been assigned.
                if (SelectedServers == null)
                    return _isVisible;

                // A module that needs capabilities is hidden if even one selected server fails
                // HasAnyFlag. An empty filtered set makes All true, so the stored flag decides.
                // Example: with two selected servers where one has none of the flags, the result
                // is false whatever _isVisible holds.
                if (_capabilities != Capabilities.None &&
                    !GetFilteredServerServerSettings.All(item =>
                        ((Capabilities) item.Value.Capabilities).HasAnyFlag(_capabilities)))
                    return false;

                return _isVisible;
            }
            set
            {
                // The comparison uses the stored field, not the computed getter, so setting true
                // while capabilities hide the module still stores the value and raises a notice.
                if (value == _isVisible)
                    return;

                _isVisible = value;
                NotifyPropertyChanged(nameof(IsVisible));
            }
        }

        public ModuleType Type { get; set; }

        private IEnumerable<string> _selectedServer;

        public IEnumerable<string> SelectedServers
        {
            get => _selectedServer;
            set
            {
                _selectedServer = value;
                // There is no equality check, so every assignment raises IsVisible, and that is
                // the only notice this setter sends.
                NotifyPropertyChanged(nameof(IsVisible));
            }
        }

        /// <summary>
        /// Keeps only the server entries whose key ContainsI finds in SelectedServers, so a null
        /// selection yields no entries. The query is rebuilt on every read.
        /// </summary>
        private IEnumerable<KeyValuePair<string, CommonServerSettings>> GetFilteredServerServerSettings =>
            _serviceSettings.Server.Where(server => SelectedServers?.ContainsI(server.Key) ?? false)
                .Select(item => new KeyValuePair<string, CommonServerSettings>(item.Key, item.Value));
    }
}
