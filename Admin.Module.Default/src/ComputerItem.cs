/*
 * A bindable row for one computer. Setters for netgroup, install state, authorization and path
 * raise change notifications only when the value actually changes. The netgroup and authorization
 * setters also notify the properties computed from them, so bound views refresh those too. Name,
 * Adress, ServerName, ProgramVersion and Type are plain auto-properties that raise no
 * notification.
 */
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels
{
	public sealed class ComputerItem : ViewModelBase
    {
        private string _fullPath;
        private bool _isClientInstalled;
        private int? _netgroupID;
        private bool _isAuthorized;

        public int? NetgroupID
        {
            get => _netgroupID;
            set
            {
                if (_netgroupID == value)
                    return;

                _netgroupID = value;

                // Activated and ShowNotAuthorizedWarning are computed from _netgroupID, so they
                // are announced here as well; without this, bound UI would keep showing their old
                // values.
                NotifyPropertyChanged( nameof(NetgroupID), nameof(Activated), nameof(ShowNotAuthorizedWarning) );

            }
        }

        public bool Activated
        {
	        get => _netgroupID != null;
        }

        public bool ShowNotAuthorizedWarning
        {
	        // True only when the computer has a netgroup but is not authorized, so both the
	        // NetgroupID and IsAuthorized setters notify it.
	        get => _netgroupID != null && !IsAuthorized;
        }

        public string ProgramVersion { get; set; }

        public bool IsClientInstalled
        {
            get => _isClientInstalled;
            set
            {
                if (_isClientInstalled == value)
                    return;

                _isClientInstalled = value;
                NotifyPropertyChanged( nameof(IsClientInstalled) );
            }
        }

        public bool IsAuthorized
        {
            get => _isAuthorized;
            set
            {
                if ( _isAuthorized == value )
                    return;

                _isAuthorized = value;

                NotifyPropertyChanged( nameof(IsAuthorized), nameof(ShowNotAuthorizedWarning));
            }

        }

        public string FullPath
        {
            get { return _fullPath; }
            set
            {
                if (_fullPath == value)
                    return;

                _fullPath = value;
                NotifyPropertyChanged(nameof(FullPath));
            }
        }

        public string ActivationName
        {
	        // Falls back to Adress when Name is null or empty; otherwise takes the text before the
	        // first dot, e.g. "pc1.corp.local" gives "pc1". Neither Name nor Adress raises a
	        // notification, so this value is not refreshed in bound views when they change.
	        get => string.IsNullOrEmpty(Name) ? Adress : Name.Split('.')[0];
        }

        public string Name { get; set; }

        public string Adress { get; set; }

        public string ServerName { get; set; }

        public NetgroupType Type { get; set; }
    }
}
