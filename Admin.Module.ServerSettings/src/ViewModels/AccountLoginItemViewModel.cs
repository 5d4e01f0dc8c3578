/*
 * Wraps an AccountLoginItem for binding. Each property except Alias reads and writes straight
 * through to the wrapped item and raises a change notification only when the new value differs, so
 * the item itself always holds the edited state. Alias lives only on the wrapper, is never copied
 * into the item, and raises no notification.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabLogin;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.ViewModels
{
    public sealed class AccountLoginItemViewModel : ViewModelBase
    {
        /// <summary>
        /// Every pass-through property dereferences this, so it must be non-null before any of them
        /// is read or set.
        /// </summary>
        private AccountLoginItem _accountLoginItem;

        public AccountLoginItem AccountLoginItem
        {
            get { return _accountLoginItem; }
            set
            {
                // Uses the != operator, so assigning the same item again raises nothing.
                if (_accountLoginItem != value)
                {
                    _accountLoginItem = value;
                    this.NotifyPropertyChanged("AccountLoginItem");
                }
            }
        }

        public string ServerName
        {
            get { return _accountLoginItem.ServerName; }
            set
            {
                if (_accountLoginItem.ServerName != value)
                {
                    _accountLoginItem.ServerName = value;
                    this.NotifyPropertyChanged("ServerName");
                }
            }
        }

        public Access AccessType
        {
            get { return _accountLoginItem.AccessType; }
            set
            {
                if (_accountLoginItem.AccessType != value)
                {
                    _accountLoginItem.AccessType = value;
                    this.NotifyPropertyChanged("AccessType");
                }
            }
        }

        public LoginType LoginType
        {
            get { return _accountLoginItem.LoginType; }
            set
            {
                if (_accountLoginItem.LoginType != value)
                {
                    _accountLoginItem.LoginType = value;
                    this.NotifyPropertyChanged("LoginType");
                }
            }
        }

        public string Name
        {
            get { return _accountLoginItem.Name; }
            set
            {
                if (_accountLoginItem.Name != value)
                {
                    _accountLoginItem.Name = value;
                    this.NotifyPropertyChanged("Name");
                }
            }
        }

        public long ID
        {
            get { return _accountLoginItem.ID; }
            set
            {
                if (_accountLoginItem.ID != value)
                {
                    _accountLoginItem.ID = value;
                    this.NotifyPropertyChanged("ID");
                }
            }
        }

        /// <summary>
        /// Kept as a plain string on the wrapped item, and a change is reported like any other
        /// property.
        /// </summary>
        public string Password
        {
            get { return _accountLoginItem.Password; }
            set
            {
                if (_accountLoginItem.Password != value)
                {
                    _accountLoginItem.Password = value;
                    this.NotifyPropertyChanged("Password");
                }
            }
        }

        public string TenantName
        {
            get { return _accountLoginItem.TenantName; }
            set
            {
                if (_accountLoginItem.TenantName != value)
                {
                    _accountLoginItem.TenantName = value;
                    this.NotifyPropertyChanged("TenantName");
                }
            }
        }

        /// <summary>
        /// Auto-property with no notification, so a binding won't see changes made to it from code
        /// after it has read the value.
        /// </summary>
        public string Alias { get; set; }

        /// <summary>
        /// Going through the setter rather than the field means the constructor also raises the
        /// AccountLoginItem notification whenever item is not null.
        /// </summary>
        public AccountLoginItemViewModel(AccountLoginItem item)
        {
            this.AccountLoginItem = item;
        }
    }
}
