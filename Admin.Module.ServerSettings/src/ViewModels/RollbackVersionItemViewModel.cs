/*
 * Wraps one rollback version entry; each setter writes to the wrapped item only when the value
 * differs and then notifies that property. Alias is the one exception: it is kept on this view
 * model, not on the item. It is filled in by RollbackItemViewModel when it builds its collection.
 */
using System;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.ViewModels
{
    public class RollbackVersionItemViewModel : ViewModelBase
    {
        public RollbackVersionItem Item { get; private set; }

        public RollbackVersionItemViewModel(RollbackVersionItem item)
        {
            Item = item;
        }

        public bool? Invalid
        {
            get
            {
                return Item.Invalid;
            }
            set
            {
                // For nullable values, null versus true or false counts as a change.
                if (Item.Invalid != value)
                {
                    Item.Invalid = value;
                    NotifyPropertyChanged("Invalid");
                }
            }
        }

        public DateTime? Date
        {
            get
            {
                return Item.Date;
            }
            set
            {
                if (Item.Date != value)
                {
                    Item.Date = value;
                    NotifyPropertyChanged("Date");
                }
            }
        }

        public string ServerName
        {
            get
            {
                return Item.ServerName;
            }
            set
            {
                if (Item.ServerName != value)
                {
                    Item.ServerName = value;
                    NotifyPropertyChanged("ServerName");
                }
            }
        }

        public string Version
        {
            get
            {
                return Item.Version;
            }
            set
            {
                if (Item.Version != value)
                {
                    Item.Version = value;
                    NotifyPropertyChanged("Version");
                }
            }
        }

        /// <summary>
        /// Setting it raises no change notification and is not saved to the item.
        /// </summary>
        public string Alias { get; set; }
    }
}
