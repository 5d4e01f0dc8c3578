/*
 * Wraps a ProfileItem so that it can be bound in the UI, and raises change notifications only when
 * a value actually changes. Description, Flag, Name and Type are read from and written straight
 * into the wrapped item. IDParam can only be read. IsSelected is selection state that lives only
 * in this view model and is never written to the ProfileItem. Assigning a new ProfileItem raises
 * only the ProfileItem notification; each forwarded property raises its own notification only
 * through its own setter.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.ViewModels
{
    public sealed class ProfileItemViewModel : ViewModelBase
    {
        /// <summary>
        /// Backing item shared with the caller. Every forwarded property dereferences it, so a null
        /// item throws on first access.
        /// </summary>
        private ProfileItem _profileItem;

        public ProfileItem ProfileItem
        {
            get
            {
                return _profileItem;
            }
            set
            {
                // An unchanged value raises no event. This avoids redundant binding refreshes when
                // the same item is assigned again.
                if (_profileItem != value)
                {
                    _profileItem = value;

                    NotifyPropertyChanged("ProfileItem");
                }
            }
        }

        public string Description
        {
            get
            {
                return _profileItem.Description;
            }
            set
            {
                if (_profileItem.Description != value)
                {
                    // Writes into the wrapped item itself, so the change is visible to anyone else
                    // holding the same ProfileItem.
                    _profileItem.Description = value;

                    NotifyPropertyChanged("Description");
                }
            }
        }

        public FlagParam Flag
        {
            get
            {
                return _profileItem.Flag;
            }
            set
            {
                if (_profileItem.Flag != value)
                {
                    _profileItem.Flag = value;

                    NotifyPropertyChanged("Flag");
                }
            }
        }

        /// <summary>
        /// Has no setter, so the identifier of the wrapped item cannot be changed through this view
        /// model.
        /// </summary>
        public IDParam IDParam
        {
            get
            {
                return _profileItem.IDParam;
            }
        }

        public string Name
        {
            get
            {
                return _profileItem.Name;
            }
            set
            {
                if (_profileItem.Name != value)
                {
                    _profileItem.Name = value;

                    NotifyPropertyChanged("Name");
                }
            }
        }

        public TabProfile.Type? Type
        {
            get
            {
                return _profileItem.Type;
            }
            set
            {
                if (_profileItem.Type != value)
                {
                    _profileItem.Type = value;

                    NotifyPropertyChanged("Type");
                }
            }
        }

        /// <summary>
        /// Kept here and not on the ProfileItem, so selection is lost when a new view model is
        /// built for the same item.
        /// </summary>
        private bool _isSelected;
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;

                    NotifyPropertyChanged("IsSelected");
                }
            }
        }

        public ProfileItemViewModel(ProfileItem profile)
        {
            // Stores the reference as given; no copy is made, and null is not checked here.
            _profileItem = profile;
        }
    }
}
