/*
 * Exposes one mail alert options item to data binding as a set of on/off flags plus one day-count
 * limit. Each flag property reads from and writes into the item held in the single backing field,
 * so edits change that held item rather than state kept in this view model. Every setter raises a
 * change notification only when the incoming value differs from the stored one, so re-assigning an
 * equal value fires no event. Replacing the whole item through MailAlertOptionsItem notifies only
 * that property's name.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    public class ServerAlertSettingsViewModel : ViewModel
    {
        /// <summary>
        /// Single backing store behind every property in this class; the constructor sets it
        /// without a null check, and every flag getter and setter reads a member from it.
        /// </summary>
        private MailAlertOptionsItem _mailAlertOptionsItem;
        public MailAlertOptionsItem MailAlertOptionsItem
        {
            get { return _mailAlertOptionsItem; }
            set
            {
                // The static object.Equals first checks for the same reference, then for nulls,
                // then calls the item's own Equals, so an item that compares equal to the current
                // one is not stored and raises nothing.
                if (!Equals(_mailAlertOptionsItem, value))
                {
                    _mailAlertOptionsItem = value;
                    // Only this property's name is raised here; bindings to the flag properties
                    // below are not told about the replaced item and show new values only when
                    // they read them again.
                    NotifyPropertyChanged(nameof(MailAlertOptionsItem));
                }
            }
        }

        /// <summary>
        /// Wrapper pattern shared by every property below: the getter returns the item's member,
        /// and the setter compares, writes through to the item, then raises a notification with the
        /// wrapper's own name.
        /// </summary>
        public bool ReportClientProblems
        {
            get { return _mailAlertOptionsItem.ReportClientProblems; }
            set
            {
                // Comparing before writing keeps two-way bindings from looping, because an echoed
                // identical value stops here without raising another event.
                if (_mailAlertOptionsItem.ReportClientProblems != value)
                {
                    _mailAlertOptionsItem.ReportClientProblems = value;
                    NotifyPropertyChanged(nameof(ReportClientProblems));
                }
            }
        }
        
        public bool ReportLightAgentNoConnectionToRemoteScanServer
        {
            get { return _mailAlertOptionsItem.ReportLightAgentNoConnectionToRemoteScanServer; }
            set
            {
                if (_mailAlertOptionsItem.ReportLightAgentNoConnectionToRemoteScanServer != value)
                {
                    _mailAlertOptionsItem.ReportLightAgentNoConnectionToRemoteScanServer = value;
                    NotifyPropertyChanged(nameof(ReportLightAgentNoConnectionToRemoteScanServer));
                }
            }
        }

        public bool ReportClientSigsOutDate
        {
            get { return _mailAlertOptionsItem.ReportClientSigsOutDate; }
            set
            {
                if (_mailAlertOptionsItem.ReportClientSigsOutDate != value)
                {
                    _mailAlertOptionsItem.ReportClientSigsOutDate = value;
                    NotifyPropertyChanged(nameof(ReportClientSigsOutDate));
                }
            }
        }
        
        /// <summary>
        /// The only non-boolean setting, stored with no range check, so zero or negative values are
        /// kept as given. Example: with the limit at 7, assigning 7 does nothing, while assigning
        /// 14 stores 14 and raises one notification for this name.
        /// </summary>
        public int ReportClientSigsOutDateReportDaysLimit
        {
            get { return _mailAlertOptionsItem.ReportClientSigsOutDateReportDaysLimit; }
            set
            {
                if (_mailAlertOptionsItem.ReportClientSigsOutDateReportDaysLimit != value)
                {
                    _mailAlertOptionsItem.ReportClientSigsOutDateReportDaysLimit = value;
                    NotifyPropertyChanged(nameof(ReportClientSigsOutDateReportDaysLimit));
                }
            }
        }
        
        public bool ReportEppRequests
        {
            get { return _mailAlertOptionsItem.ReportEppRequests; }
            set
            {
                if (_mailAlertOptionsItem.ReportEppRequests != value)
                {
                    _mailAlertOptionsItem.ReportEppRequests = value;
                    NotifyPropertyChanged(nameof(ReportEppRequests));
                }
            }
        }
        
        public bool ReportFirewallRequests
        {
            get { return _mailAlertOptionsItem.ReportFirewallRequests; }
            set
            {
                if (_mailAlertOptionsItem.ReportFirewallRequests != value)
                {
                    _mailAlertOptionsItem.ReportFirewallRequests = value;
                    NotifyPropertyChanged(nameof(ReportFirewallRequests));
                }
            }
        }
        
        /// <summary>
        /// Like the other flags, this one raises only its own name, so no other property's binding
        /// is refreshed by a change here.
        /// </summary>
        public bool ReportBankGuard
        {
            get { return _mailAlertOptionsItem.ReportBankGuard; }
            set
            {
                if (_mailAlertOptionsItem.ReportBankGuard != value)
                {
                    _mailAlertOptionsItem.ReportBankGuard = value;
                    NotifyPropertyChanged(nameof(ReportBankGuard));
                }
            }
        }

        public bool ReportKeyboardGuard
        {
            get
            {
                return _mailAlertOptionsItem.ReportKeyboardGuard;
            }
            set
            {
                if (_mailAlertOptionsItem.ReportKeyboardGuard != value)
                {
                    _mailAlertOptionsItem.ReportKeyboardGuard = value;
                    NotifyPropertyChanged(nameof(ReportKeyboardGuard));
                }
            }
        }

        public bool ReportAntiRansomware
        {
            get
            {
                return _mailAlertOptionsItem.ReportAntiRansomware;
            }
            set
            {
                if (_mailAlertOptionsItem.ReportAntiRansomware != value)
                {
                    _mailAlertOptionsItem.ReportAntiRansomware = value;
                    NotifyPropertyChanged(nameof(ReportAntiRansomware));
                }
            }
        }

        public bool ReportExploitProtection
        {
            get
            {
                return _mailAlertOptionsItem.ReportExploitProtection;
            }
            set
            {
                if (_mailAlertOptionsItem.ReportExploitProtection != value)
                {
                    _mailAlertOptionsItem.ReportExploitProtection = value;
                    NotifyPropertyChanged(nameof(ReportExploitProtection));
                }
            }
        }

        /// <summary>
        /// The getter has no fallback, so binding before the field holds an item fails on the first
        /// read.
        /// </summary>
        public bool ReportVirusInfections
        {
            get
            {
                return _mailAlertOptionsItem.ReportVirusInfections;
            }
            set
            {
                if (_mailAlertOptionsItem.ReportVirusInfections != value)
                {
                    _mailAlertOptionsItem.ReportVirusInfections = value;
                    NotifyPropertyChanged(nameof(ReportVirusInfections));
                }
            }
        }

        public bool ReportDeepRay
        {
            get
            {
                return _mailAlertOptionsItem.ReportDeepRay;
            }
            set
            {
                if (_mailAlertOptionsItem.ReportDeepRay != value)
                {
                    _mailAlertOptionsItem.ReportDeepRay = value;
                    NotifyPropertyChanged(nameof(ReportDeepRay));
                }
            }
        }

        public bool ReportBeast
        {
            get
            {
                return _mailAlertOptionsItem.ReportBeast;
            }
            set
            {
                if (_mailAlertOptionsItem.ReportBeast != value)
                {
                    _mailAlertOptionsItem.ReportBeast = value;
                    NotifyPropertyChanged(nameof(ReportBeast));
                }
            }
        }

        public bool ReportAmsi
        {
            get
            {
                return _mailAlertOptionsItem.ReportAmsi;
            }
            set
            {
                if (_mailAlertOptionsItem.ReportAmsi != value)
                {
                    // Writes into the item held in the field, the same object whose member the
                    // getter above reads.
                    _mailAlertOptionsItem.ReportAmsi= value;
                    NotifyPropertyChanged(nameof(ReportAmsi));
                }
            }
        }

        /// <summary>
        /// Last flag in the class; it follows the same compare, write and notify order as
        /// ReportClientProblems.
        /// </summary>
        public bool ReportSPU
        {
            get
            {
                return _mailAlertOptionsItem.ReportSPU;
            }
            set
            {
                if (_mailAlertOptionsItem.ReportSPU != value)
                {
                    _mailAlertOptionsItem.ReportSPU = value;
                    NotifyPropertyChanged(nameof(ReportSPU));
                }
            }
        }


        /// <summary>
        /// Assigns the field directly instead of going through the MailAlertOptionsItem setter, so
        /// constructing the view model raises no change notification.
        /// </summary>
        public ServerAlertSettingsViewModel(MailAlertOptionsItem data)
        {
            _mailAlertOptionsItem = data;
        }

    }
}
