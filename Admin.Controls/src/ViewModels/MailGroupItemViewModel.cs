/*
 * Wraps one MailGroupItem so a view can bind to its fields. Each property reads from and writes to
 * the wrapped item, and setters raise NotifyPropertyChanged under the property's own name. Every
 * property except MailGroupItem goes through the wrapped item, so the item must be set before
 * those properties are used. DisplayName and ToString build text from the name and tenant fields.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    public class MailGroupItemViewModel : ViewModel
    {
        private MailGroupItem _mailGroupItem;
        public MailGroupItem MailGroupItem
        {
            get
            {
                return _mailGroupItem;
            }
            set
            {
                // Assigning an item equal to the current one raises no notification.
                if (_mailGroupItem != value)
                {
                    _mailGroupItem = value;
                    NotifyPropertyChanged("MailGroupItem");
                }
            }
        }
        
        public int ID
        {
            get
            {
                return _mailGroupItem.ID;
            }
            set
            {
                // Only a changed value is written and announced, and the notification names ID,
                // not MailGroupItem.
                if (_mailGroupItem.ID != value)
                {
                    _mailGroupItem.ID = value;
                    NotifyPropertyChanged("ID");
                }
            }
        }

        /// <summary>
        /// This is a read-only pass-through with no setter, so nothing here ever announces a change
        /// to IDParam.
        /// </summary>
        public IDParam IDParam
        {
            get
            {
                return _mailGroupItem.IDParam;
            }
        }

        /// <summary>
        /// Exposes the item's Name under the name MailGroupName, which is also the key used in the
        /// change notification.
        /// </summary>
        public string MailGroupName
        {
            get
            {
                return _mailGroupItem.Name;
            }
            set
            {
                if (_mailGroupItem.Name != value)
                {
                    _mailGroupItem.Name = value;
                    NotifyPropertyChanged("MailGroupName");
                }
            }
        }
        
        public bool IsInUse
        {
            get
            {
                return _mailGroupItem.IsInUse;
            }
            set
            {
                if (_mailGroupItem.IsInUse != value)
                {
                    _mailGroupItem.IsInUse = value;
                    NotifyPropertyChanged("IsInUse");
                }
            }
        }
        
        public long? TenantId
        {
            get
            {
                return _mailGroupItem.TenantId;
            }
            // Unlike most setters here, TenantId and TenantName write and notify on every
            // assignment, even when the value is unchanged.
            set
            {
                _mailGroupItem.TenantId = value;
                NotifyPropertyChanged("TenantId");
            }
        }

        public string TenantName
        {
            get
            {
                return _mailGroupItem.TenantName;
            }
            set
            {
                _mailGroupItem.TenantName = value;
                NotifyPropertyChanged("TenantName");
            }
        }

        public string DisplayName
        {
            get
            {
                // The value is recomputed on every read. Example: MailGroupName "Admins" with
                // TenantName "East" gives "Admins (East)". A null, empty or whitespace TenantName
                // gives "Admins " with a trailing space, because the space is always added.
                return MailGroupName + " " + (string.IsNullOrWhiteSpace(TenantName) ? "" : "(" + TenantName + ")");
            }
        }

        public string Recipients
        {
            get
            {
                return _mailGroupItem.Recipients;
            }
            set
            {
                if (_mailGroupItem.Recipients != value)
                {
                    _mailGroupItem.Recipients = value;
                    NotifyPropertyChanged("Recipients");
                }
            }
        }
        
        public string ServerName
        {
            get
            {
                return _mailGroupItem.ServerName;
            }
            set
            {
                if (_mailGroupItem.ServerName != value)
                {
                    _mailGroupItem.ServerName = value;
                    NotifyPropertyChanged("ServerName");
                }
            }
        }

        /// <summary>
        /// Maps to UseForAlertMessages on the item.
        /// </summary>
        public bool IsSelected
        {
            get { return _mailGroupItem.UseForAlertMessages; }
            // Writes and notifies on every assignment, and the notification names IsSelected
            // rather than UseForAlertMessages.
            set
            {
                _mailGroupItem.UseForAlertMessages = value;
                NotifyPropertyChanged("IsSelected");
            }
        }


        /// <summary>
        /// Goes through the MailGroupItem setter, so construction raises that property's change
        /// notification unless item equals the null default.
        /// </summary>
        public MailGroupItemViewModel(MailGroupItem item)
        {
            MailGroupItem = item;
        }

        /// <summary>
        /// Returns only the group name, without the tenant part that DisplayName adds.
        /// </summary>
        public override string ToString()
        {
            return MailGroupName;
        }
    }
}
