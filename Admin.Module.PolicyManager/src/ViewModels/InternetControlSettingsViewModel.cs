/*
 * Wraps an InternetControlSettings object so WPF can bind to it. Each scalar property (time
 * activation, HTTP audit, user type and the daily, weekly and monthly maximums) reads and writes
 * the wrapped object directly. Each setter raises a change notification only when the new value
 * differs from the stored one. The access schedule is kept separately, as an observable collection
 * of InternetTimeItemViewModel wrappers built from the settings' AccessHour entries.
 * AuditHttpWarningVisibility is computed from AuditHttp and State, so the setters of both also
 * notify it. Replace swaps in a newly constructed settings object, refills the schedule and
 * refreshes every binding at once.
 */
using System.Linq;
using System.Windows;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.PolicyManager.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.ViewModels
{
    /// <summary>
    /// Internet control policy settings viewmodel.
    /// </summary>
    public sealed class InternetControlSettingsViewModel : ViewModelBase
    {
        /// <summary>
        /// Schedule rows, one wrapper for each entry of the settings' AccessHour. Replace passes
        /// new rows to this same collection instance instead of assigning a new one, so views bound
        /// to AccessHour stay attached to it.
        /// </summary>
        private ObservableCollectionEx<InternetTimeItemViewModel> _accessHour;
        /// <summary>
        /// Backing settings object. Every forwarded property getter and setter dereferences it, so
        /// it must be set before any of them is used. The constructor assigns it from its argument,
        /// and Replace assigns a newly constructed one.
        /// </summary>
        private InternetControlSettings _internetControlItem;

        /// <summary>
        /// Internet control entry.
        /// </summary>
        public InternetControlSettings InternetControlItem
        {
            get
            {
                return _internetControlItem;
            }

            set
            {
                // Assigning the item that is already held returns early, so no notification is
                // raised.
                if (value == _internetControlItem)
                {
                    return;
                }

                _internetControlItem = value;
                NotifyPropertyChanged("InternetControlItem"); // $NON-NLS-1$ 
            }
        }

        /// <summary>
        /// The internet schedule
        /// </summary>
        public ObservableCollectionEx<InternetTimeItemViewModel> AccessHour
        {
            get
            {
                return _accessHour;
            }

            set
            {
                if (value == _accessHour)
                {
                    return;
                }

                _accessHour = value;
                NotifyPropertyChanged("AccessHour"); // $NON-NLS-1$ 
            }
        }

        /// <summary>
        /// Internet access time activation.
        /// </summary>
        public bool? ActivateUsingTime
        {
            get
            {
                return _internetControlItem.ActivateUsingTime;
            }

            set
            {
                // Nullable comparison: null equals only null, so setting null when already null
                // does nothing. Changing false to null, or null to false, counts as a change and
                // notifies.
                if (value == _internetControlItem.ActivateUsingTime)
                {
                    return;
                }

                _internetControlItem.ActivateUsingTime = value;
                NotifyPropertyChanged("ActivateUsingTime"); // $NON-NLS-1$ 
            }
        }

        /// <summary>
        /// Monitor network usage.
        /// </summary>
        public bool? AuditHttp
        {
            get
            {
                return _internetControlItem.AuditHttp;
            }

            set
            {
                if (value == _internetControlItem.AuditHttp)
                {
                    return;
                }

                // The stored value is updated before notifying, so bindings that re-read the
                // property see the new value.
                _internetControlItem.AuditHttp = value;
                NotifyPropertyChanged("AuditHttp"); // $NON-NLS-1$ 
                // Raised as well because the warning's visibility getter reads AuditHttp; without
                // it, the warning would not update when auditing is toggled.
                NotifyPropertyChanged("AuditHttpWarningVisibility"); // $NON-NLS-1$ 
            }
        }

        /// <summary>
        /// Monitor network usage warning visibility.
        /// </summary>
        public Visibility AuditHttpWarningVisibility
        {
            get
            {
                // AuditHttp true hides the warning whatever State is. AuditHttp false or null
                // shows it only when State has a value other than default(UserType). Examples:
                // AuditHttp=null with State=null gives Collapsed; AuditHttp=false with a
                // non-default State gives Visible.
                return AuditHttp == true ? Visibility.Collapsed :
                        State.HasValue && State != default(UserType) ? Visibility.Visible :
                        Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Maximum usage on Friday.
        /// </summary>
        public int? MaxFriday
        {
            get
            {
                return _internetControlItem.MaxFriday;
            }

            set
            {
                // Lifted int? comparison: null and 0 are different values. Setting an unset limit
                // to 0 therefore stores 0 and notifies, while null over null returns early. The
                // same holds for every other Max property below.
                if (value == _internetControlItem.MaxFriday)
                {
                    return;
                }

                _internetControlItem.MaxFriday = value;
                NotifyPropertyChanged("MaxFriday"); // $NON-NLS-1$ 
            }
        }

        /// <summary>
        /// Maximum usage on Monday.
        /// </summary>
        public int? MaxMonday
        {
            get
            {
                return _internetControlItem.MaxMonday;
            }

            set
            {
                if (value == _internetControlItem.MaxMonday)
                {
                    return;
                }

                _internetControlItem.MaxMonday = value;
                NotifyPropertyChanged("MaxMonday"); // $NON-NLS-1$ 
            }
        }

        /// <summary>
        /// Maximum usage per month.
        /// </summary>
        public int? MaxMonth
        {
            get
            {
                return _internetControlItem.MaxMonth;
            }

            set
            {
                if (value == _internetControlItem.MaxMonth)
                {
                    return;
                }

                // Only MaxMonth is notified; no other property of this view model depends on the
                // monthly limit.
                _internetControlItem.MaxMonth = value;
                NotifyPropertyChanged("MaxMonth"); // $NON-NLS-1$ 
            }
        }

        /// <summary>
        /// Maximum usage on Saturday.
        /// </summary>
        public int? MaxSaturday
        {
            get
            {
                return _internetControlItem.MaxSaturday;
            }

            set
            {
                if (value == _internetControlItem.MaxSaturday)
                {
                    return;
                }

                _internetControlItem.MaxSaturday = value;
                NotifyPropertyChanged("MaxSaturday"); // $NON-NLS-1$ 
            }
        }

        /// <summary>
        /// Maximum usage on Sunday.
        /// </summary>
        public int? MaxSunday
        {
            get
            {
                return _internetControlItem.MaxSunday;
            }

            set
            {
                if (value == _internetControlItem.MaxSunday)
                {
                    return;
                }

                _internetControlItem.MaxSunday = value;
                NotifyPropertyChanged("MaxSunday"); // $NON-NLS-1$ 
            }
        }

        /// <summary>
        /// Maximum usage on Thursday.
        /// </summary>
        public int? MaxThursday
        {
            get
            {
                return _internetControlItem.MaxThursday;
            }

            set
            {
                if (value == _internetControlItem.MaxThursday)
                {
                    return;
                }

                _internetControlItem.MaxThursday = value;
                NotifyPropertyChanged("MaxThursday"); // $NON-NLS-1$ 
            }
        }

        /// <summary>
        /// Maximum usage on Tuesday.
        /// </summary>
        public int? MaxTuesday
        {
            get
            {
                return _internetControlItem.MaxTuesday;
            }

            set
            {
                if (value == _internetControlItem.MaxTuesday)
                {
                    return;
                }

                _internetControlItem.MaxTuesday = value;
                NotifyPropertyChanged("MaxTuesday"); // $NON-NLS-1$ 
            }
        }

        /// <summary>
        /// Maximum usage on Wednesday.
        /// </summary>
        public int? MaxWednesday
        {
            get
            {
                return _internetControlItem.MaxWednesday;
            }

            set
            {
                if (value == _internetControlItem.MaxWednesday)
                {
                    return;
                }

                _internetControlItem.MaxWednesday = value;
                NotifyPropertyChanged("MaxWednesday"); // $NON-NLS-1$ 
            }
        }

        /// <summary>
        /// Maximum usage per week.
        /// </summary>
        public int? MaxWeek
        {
            get
            {
                return _internetControlItem.MaxWeek;
            }

            set
            {
                if (value == _internetControlItem.MaxWeek)
                {
                    return;
                }

                // Stored on the wrapped settings like the per-day limits; nothing here checks it
                // against the daily or monthly values.
                _internetControlItem.MaxWeek = value;
                NotifyPropertyChanged("MaxWeek"); // $NON-NLS-1$ 
            }
        }

        /// <summary>
        /// To what type of users should the policy apply
        /// </summary>
        public UserType? State
        {
            get
            {
                return _internetControlItem.State;
            }

            set
            {
                if (value == _internetControlItem.State)
                {
                    return;
                }

                // State must be written before notifying, because AuditHttpWarningVisibility reads
                // it back through the State getter.
                _internetControlItem.State = value;
                // Raises both names, so the warning re-evaluates whenever the user type changes.
                NotifyPropertyChanged("State", "AuditHttpWarningVisibility"); // $NON-NLS-1$ 
            }
        }

        /// <summary>
        /// Create new viewmodel instance
        /// </summary>
        public InternetControlSettingsViewModel(InternetControlSettings item)
        {
            // Keeps the given item as it is, unlike Replace, which stores a newly constructed
            // InternetControlSettings.
            _internetControlItem = item;

            // item and item.AccessHour must be non-null. item is dereferenced here, and
            // Enumerable.Select throws ArgumentNullException on a null source.
            _accessHour = new ObservableCollectionEx<InternetTimeItemViewModel>(item.AccessHour.Select(a => { return new InternetTimeItemViewModel(a); }));
        }

        /// <summary>
        /// Replaces the contents of this viewmodel with the contents of the internet control item.
        /// </summary>
        /// <param name="internetControlItem">Item that will be replaced.</param>
        internal void Replace(InternetControlSettings internetControlItem)
        {
            // From here on, every property reads and writes this newly constructed object, not the
            // argument.
            _internetControlItem = new InternetControlSettings(internetControlItem);

            // The rows are built from the new object's AccessHour, so schedule edits go through
            // the same settings that the scalar properties use.
            _accessHour.ReplaceRange(_internetControlItem.AccessHour.Select(a => { return new InternetTimeItemViewModel(a); }));

            // An empty property name tells WPF bindings that all properties changed. This
            // refreshes every forwarded value and the warning in one call.
            NotifyPropertyChanged(string.Empty);
        }
    }
}
