/*
 * Wraps one WebWhitelistItem for binding. It passes the date, description, URL and tenant fields
 * through to the item and raises each name only on a real change. Three plain flags, IsChanged,
 * IsDeleted and IsAdded, sit alongside the item, and none of the property setters here touch them.
 * The copy constructor builds a new item from another wrapper's item and then copies every
 * editable value and flag.
 */
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings.ViewModels
{
    public sealed class WebWhitelistItemViewModel : ViewModelBase
    {
        private WebWhitelistItem _webWhitelistItem;

        #region Properties

        public WebWhitelistItem WebWhitelistItem
        {
            get
            {
                return _webWhitelistItem;
            }
            set
            {
                // Compares with the type's != operator. Only WebWhitelistItem is raised, not the
                // names of the properties that read from it.
                if (_webWhitelistItem != value)
                {
                    _webWhitelistItem = value;
                    NotifyPropertyChanged("WebWhitelistItem");
                }
            }
        }


        public System.DateTime? DateAdded
        {
            get
            {
                return _webWhitelistItem.DateAdded;
            }
            set
            {
                // Nullable DateTime comparison, so clearing the date to null counts as a change.
                if (_webWhitelistItem.DateAdded != value)
                {
                    _webWhitelistItem.DateAdded = value;
                    NotifyPropertyChanged("DateAdded");
                }
            }
        }

        public string Description
        {
            get
            {
                return _webWhitelistItem.Description;
            }
            set
            {
                if (_webWhitelistItem.Description != value)
                {
                    _webWhitelistItem.Description = value;
                    NotifyPropertyChanged("Description");
                }
            }
        }

        /// <summary>
        /// Read-only: the identifier comes from the wrapped item and has no setter here.
        /// </summary>
        public IDParam IDParam
        {
            get
            {
                return _webWhitelistItem.IDParam;
            }
        }

        public string Url
        {
            get
            {
                return _webWhitelistItem.Url;
            }
            set
            {
                if (_webWhitelistItem.Url != value)
                {
                    _webWhitelistItem.Url = value;
                    NotifyPropertyChanged("Url");
                }
            }
        }

        public long? TenantId
        {
            get
            {
                return _webWhitelistItem.TenantId;
            }
            set
            {
                // Nullable comparison, so a null tenant and tenant 0 are different values.
                if (_webWhitelistItem.TenantId != value)
                {
                    _webWhitelistItem.TenantId = value;
                    NotifyPropertyChanged("TenantId");
                }
            }
        }

        public string TenantName
        {
            get
            {
                return _webWhitelistItem.TenantName;
            }
            set
            {
                if (_webWhitelistItem.TenantName != value)
                {
                    _webWhitelistItem.TenantName = value;
                    NotifyPropertyChanged("TenantName");
                }
            }
        }

        /// <summary>
        /// Plain auto-properties with no change notification. Callers and the copy constructor set
        /// them.
        /// </summary>
        public bool IsChanged { get; set; }

        public bool IsDeleted { get; set; }

        public bool IsAdded { get; set; }
        #endregion

        #region CTOR

        public WebWhitelistItemViewModel(WebWhitelistItem item)
        {
            // Goes through the setter, so a non-null item raises WebWhitelistItem once. A null
            // item leaves the field null, and every property getter but WebWhitelistItem would
            // then throw.
            this.WebWhitelistItem = item;
        }

        public WebWhitelistItemViewModel(WebWhitelistItemViewModel other)
        {
            // A null source leaves the field null, so the wrapper must not be read until
            // WebWhitelistItem is set.
            if (other != null)
            {
                // Builds the new item from the source's item first. Each field assignment after it
                // writes only where the new item differs from the source's value.
                WebWhitelistItem = new WebWhitelistItem(other.WebWhitelistItem);
                DateAdded = other.DateAdded;
                Description = other.Description;
                Url = other.Url;
                // The flags are copied as they stand, so a copy of an added or deleted entry keeps
                // that state.
                IsChanged = other.IsChanged;
                IsDeleted = other.IsDeleted;
                IsAdded = other.IsAdded;
                TenantId = other.TenantId;
                TenantName = other.TenantName;
            }
        }

        #endregion
    }
}
