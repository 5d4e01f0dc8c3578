/*
 * Wraps a TenantItem for binding. The string, date and id properties read and write straight
 * through to the wrapped item and raise a change notification only when the value differs, so
 * edits land in the item exposed by TenantItem. Logins is derived, read-only text, and Alias lives
 * only on the wrapper.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.ViewModels
{
    using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant;
    using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
    using System;
    using System.Linq;

    public class TenantItemViewModel : ViewModelBase
    {
        /// <summary>
        /// Set only in the constructor, so the wrapper always exposes the same item.
        /// </summary>
        private readonly TenantItem _tenant;

        public TenantItem TenantItem { get { return _tenant; } }

        public string Identifier
        {
            get { return _tenant.Identifier; }
            set
            {
                if (_tenant.Identifier == value)
                    return;

                _tenant.Identifier = value;
                this.NotifyPropertyChanged("Identifier");
            }
        }

        public string Description
        {
            get { return _tenant.Description; }
            set
            {
                if (_tenant.Description == value)
                    return;

                _tenant.Description = value;
                this.NotifyPropertyChanged("Description");
            }
        }

        /// <summary>
        /// Joins user names with ", ": users u1 and u2 give "u1, u2", and a null LoginUsers gives
        /// an empty string. The text is recomputed on every read and never raises a notification.
        /// </summary>
        public string Logins { get { return String.Join(", ", _tenant.LoginUsers?.Select(user => user.UserName) ?? Enumerable.Empty<string>()); } }

        /// <summary>
        /// Starts from a new, empty TenantItem.
        /// </summary>
        public TenantItemViewModel()
            : this(new TenantItem())
        { }

        public TenantItemViewModel(TenantItem item)
        {
            _tenant = item;
        }

        public string ServerName
        {
            get { return _tenant.ServerName; }
            set
            {
                if (_tenant.ServerName != value)
                {
                    _tenant.ServerName = value;
                    this.NotifyPropertyChanged("ServerName");
                }
            }
        }

        /// <summary>
        /// Backed by the item's Name but notified as "TenantName", matching this property's name.
        /// </summary>
        public string TenantName
        {
            get { return _tenant.Name; }
            set
            {
                if (_tenant.Name != value)
                {
                    _tenant.Name = value;
                    this.NotifyPropertyChanged("TenantName");
                }
            }
        }

        public DateTime LastChangeDate
        {
            get { return _tenant.LastChangeDate; }
            set
            {
                if (_tenant.LastChangeDate != value)
                {
                    _tenant.LastChangeDate = value;
                    this.NotifyPropertyChanged("LastChangeDate");
                }
            }
        }

        public Guid? DalnoLio365Id
        {
            get { return _tenant.DalnoLio365Id; }
            set
            {
                if (_tenant.DalnoLio365Id == value)
                    return;

                _tenant.DalnoLio365Id = value;
                this.NotifyPropertyChanged("DalnoLio365Id");
            }
        }

        public string Regnumber
        {
            get { return _tenant.Regnumber; }
            set
            {
                if (_tenant.Regnumber == value)
                    return;

                _tenant.Regnumber = value;
                this.NotifyPropertyChanged("Regnumber");
            }
        }

        /// <summary>
        /// Not stored in the TenantItem and raises no notification.
        /// </summary>
        public string Alias { get; set; }
    }
}
