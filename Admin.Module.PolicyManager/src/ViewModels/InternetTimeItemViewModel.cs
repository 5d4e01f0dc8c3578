/*
 * Wraps one InternetTimeItem schedule entry for binding: a time of day plus a nullable
 * RestrictedState for each weekday. Each property reads and writes the wrapped entry directly and
 * raises a change notification only when the value differs. InternetControlSettingsViewModel
 * creates one of these for each entry in a settings object's AccessHour. It collects them in its
 * AccessHour collection, so these wrappers are the rows that the schedule binds to.
 */
using System;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.ViewModels
{
    /// <summary>
    /// Internet time item view model
    /// </summary>
    public sealed class InternetTimeItemViewModel : ViewModelBase
    {
        /// <summary>
        /// Internet time entry.
        /// </summary>
        private InternetTimeItem _internetTimeItem;

        /// <summary>
        /// Internet time entry.
        /// </summary>
        public InternetTimeItem InternetTimeItem
        {
            get
            {
                return _internetTimeItem;
            }

            set
            {
                // Reassigning the entry that is already held is ignored and raises no
                // notification.
                if (_internetTimeItem == value)
                {
                    return;
                }

                _internetTimeItem = value;
                NotifyPropertyChanged("InternetTimeItem"); // $NON-NLS-1$
            }
        }

        /// <summary>
        /// Friday.
        /// </summary>
        public RestrictedState? Friday
        {
            get
            {
                return _internetTimeItem.Friday;
            }

            set
            {
                // Nullable enum comparison: null and any RestrictedState value differ, so clearing
                // a day or setting an unset day always notifies. The other weekday setters below
                // follow the same rule.
                if (_internetTimeItem.Friday == value)
                {
                    return;
                }

                _internetTimeItem.Friday = value;
                NotifyPropertyChanged("Friday"); // $NON-NLS-1$
            }
        }

        /// <summary>
        /// Time
        /// </summary>
        public TimeSpan TimeSpan
        {
            get
            {
                // An unset time is shown as TimeSpan.Zero, so bindings never receive null.
                // Example: an entry whose TimeSpan is null displays 00:00:00.
                return _internetTimeItem.TimeSpan ?? TimeSpan.Zero;
            }

            set
            {
                // This compares the stored nullable value, not the getter's result. If the stored
                // value is null and Zero is written, the two differ, so Zero is stored and a
                // notification is raised, even though the getter already returned Zero. This
                // setter can never store null.
                if (_internetTimeItem.TimeSpan != value)
                {
                    _internetTimeItem.TimeSpan = value;
                    NotifyPropertyChanged("TimeSpan"); // $NON-NLS-1$
                }
            }
        }

        /// <summary>
        /// Monday.
        /// </summary>
        public RestrictedState? Monday
        {
            get
            {
                return _internetTimeItem.Monday;
            }

            set
            {
                if (_internetTimeItem.Monday == value)
                {
                    return;
                }

                // Written straight to the wrapped entry; no other property depends on a weekday,
                // so only its own name is raised.
                _internetTimeItem.Monday = value;
                NotifyPropertyChanged("Monday"); // $NON-NLS-1$
            }
        }

        /// <summary>
        /// Saturday.
        /// </summary>
        public RestrictedState? Saturday
        {
            get
            {
                return _internetTimeItem.Saturday;
            }

            set
            {
                if (_internetTimeItem.Saturday == value)
                {
                    return;
                }

                _internetTimeItem.Saturday = value;
                NotifyPropertyChanged("Saturday"); // $NON-NLS-1$
            }
        }

        /// <summary>
        /// Sunday.
        /// </summary>
        public RestrictedState? Sunday
        {
            get
            {
                return _internetTimeItem.Sunday;
            }

            set
            {
                if (_internetTimeItem.Sunday == value)
                {
                    return;
                }

                _internetTimeItem.Sunday = value;
                NotifyPropertyChanged("Sunday"); // $NON-NLS-1$
            }
        }

        /// <summary>
        /// Thursday.
        /// </summary>
        public RestrictedState? Thursday
        {
            get
            {
                return _internetTimeItem.Thursday;
            }

            set
            {
                if (_internetTimeItem.Thursday == value)
                {
                    return;
                }

                _internetTimeItem.Thursday = value;
                NotifyPropertyChanged("Thursday"); // $NON-NLS-1$
            }
        }

        /// <summary>
        /// Tuesday.
        /// </summary>
        public RestrictedState? Tuesday
        {
            get
            {
                return _internetTimeItem.Tuesday;
            }

            set
            {
                if (_internetTimeItem.Tuesday == value)
                {
                    return;
                }

                _internetTimeItem.Tuesday = value;
                NotifyPropertyChanged("Tuesday"); // $NON-NLS-1$
            }
        }

        /// <summary>
        /// Wednesday.
        /// </summary>
        public RestrictedState? Wednesday
        {
            get
            {
                return _internetTimeItem.Wednesday;
            }

            set
            {
                if (_internetTimeItem.Wednesday == value)
                {
                    return;
                }

                _internetTimeItem.Wednesday = value;
                NotifyPropertyChanged("Wednesday"); // $NON-NLS-1$
            }
        }

        /// <summary>
        /// Create new view model instance.
        /// </summary>
        /// <param name="item">Item of the viewmodel</param>
        public InternetTimeItemViewModel(InternetTimeItem item)
        {
            // The item is stored without any check. Every weekday and time property reads through
            // it, so it must be usable before any binding touches this view model.
            _internetTimeItem = item;
        }
    }
}
