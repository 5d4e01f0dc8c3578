/*
 * Adapts a stored AD server and domain record for data binding. Each property reads from the
 * wrapped AdServerDomainItem and writes straight back into it. A change notification is raised
 * only when the new value differs, which keeps two-way bindings from looping. The record is fixed
 * at construction and edited in place, so whoever saves that record gets these edits.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    public class AdServerDomainItemViewModel : ViewModel
    {
        #region Properties

        public AdServerDomainItem AdServerDomainItem { get; private set; }

        public string ADServerName
        {
            get
            {
                return AdServerDomainItem.ADServerName;
            }
            set
            {
                if (AdServerDomainItem.ADServerName != value)
                {
                    AdServerDomainItem.ADServerName = value;
                    NotifyPropertyChanged("ADServerName");
                }
            }
        }

        public string Domain
        {
            get
            {
                return AdServerDomainItem.Domain;
            }
            set
            {
                if (AdServerDomainItem.Domain != value)
                {
                    AdServerDomainItem.Domain = value;
                    NotifyPropertyChanged("Domain");
                }
            }
        }

        /// <summary>
        /// The lifted != on nullable dates treats two nulls as equal, so setting null over an empty
        /// timestamp raises nothing.
        /// </summary>
        public System.Nullable<System.DateTime> LastSyncTimeStamp
        {
            get
            {
                return AdServerDomainItem.LastSyncTimestamp;
            }
            set
            {
                if (AdServerDomainItem.LastSyncTimestamp != value)
                {
                    AdServerDomainItem.LastSyncTimestamp = value;
                    // The notification uses this property's spelling, LastSyncTimeStamp, rather
                    // than the record's LastSyncTimestamp, because bindings target the view model
                    // name.
                    NotifyPropertyChanged("LastSyncTimeStamp");
                }
            }
        }

        #endregion Properties

        #region Constructor

        public AdServerDomainItemViewModel(AdServerDomainItem item)
        {
            this.AdServerDomainItem = item;
        }

        #endregion Constructor
    }
}
