/*
 * Wraps one detect job record for data binding, passing each property through to the wrapped item
 * and raising change notification only when a value actually differs. Status text for display is
 * derived from two fields: once the job has terminated its Result picks the text, otherwise its
 * State does. For that reason the Result and State setters also announce ResultString. The wrapped
 * item is set in the constructor, and every pass-through property reads it directly, so it must
 * not be null before any of them is accessed.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using Dalnolio.AntiVirus.Business.Admin.Module.Patching.Resources;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Patching.ViewModels
{
    /// <summary>
    /// A <see cref="ViewModel"/> for <see cref="DetectJobItem"/> containing all detect information of a job.
    /// </summary>
    public class DetectJobItemViewModel : ViewModel
    {
        /// <summary>
        /// Backing record that every pass-through property reads from and writes into.
        /// </summary>
        private DetectJobItem _detectJobItem;

        public DetectJobItem DetectJobItem
        {
            get
            {
                return _detectJobItem;
            }
            set
            {
                // Assigning the same instance again is skipped, so no change notification is
                // raised.
                if (_detectJobItem != value)
                {
                    _detectJobItem = value;
                    NotifyPropertyChanged(nameof(DetectJobItem));
                }
            }
        }


        public string MachineName
        {
            get
            {
                return _detectJobItem.MachineName;
            }
            set
            {
                if (_detectJobItem.MachineName != value)
                {
                    _detectJobItem.MachineName = value;
                    NotifyPropertyChanged(nameof(MachineName));
                }
            }
        }


        public string PatchTitle
        {
            get
            {
                return _detectJobItem.PatchTitle;
            }
            set
            {
                if (_detectJobItem.PatchTitle != value)
                {
                    _detectJobItem.PatchTitle = value;
                    NotifyPropertyChanged(nameof(PatchTitle));
                }
            }
        }


        public System.DateTime? Date
        {
            get
            {
                return _detectJobItem.Date;
            }
            set
            {
                // Lifted nullable comparison: null against null counts as equal, while null
                // against a date counts as a change, so it is written and announced.
                if (_detectJobItem.Date != value)
                {
                    _detectJobItem.Date = value;
                    NotifyPropertyChanged(nameof(Date));
                }
            }
        }


        public string ErrorDescription
        {
            get
            {
                return _detectJobItem.ErrorDescription;
            }
            set
            {
                if (_detectJobItem.ErrorDescription != value)
                {
                    _detectJobItem.ErrorDescription = value;
                    NotifyPropertyChanged(nameof(ErrorDescription));
                }
            }
        }


        public int ID
        {
            get
            {
                return _detectJobItem.ID;
            }
            set
            {
                if (_detectJobItem.ID != value)
                {
                    _detectJobItem.ID = value;
                    NotifyPropertyChanged(nameof(ID));
                }
            }
        }


        /// <summary>
        /// Read-only, with no setter, so nothing in this class raises a change notification for
        /// this value.
        /// </summary>
        public IDParam IDParam
        {
            get
            {
                return _detectJobItem.IDParam;
            }
        }


        public int PlsID
        {
            get
            {
                return _detectJobItem.PlsID;
            }
            set
            {
                if (_detectJobItem.PlsID != value)
                {
                    _detectJobItem.PlsID = value;
                    NotifyPropertyChanged(nameof(PlsID));
                }
            }
        }


        public TabPpxdetectjob.Result Result
        {
            get
            {
                return _detectJobItem.Result;
            }
            set
            {
                if (_detectJobItem.Result != value)
                {
                    _detectJobItem.Result = value;
                    // ResultString depends on Result, so bindings to the status text are refreshed
                    // together with the raw value.
                    NotifyPropertyChanged(nameof(Result), nameof(ResultString));
                }
            }
        }


        public TabPpxdetectjob.State State
        {
            get
            {
                return _detectJobItem.State;
            }
            set
            {
                if (_detectJobItem.State != value)
                {
                    _detectJobItem.State = value;
                    // ResultString falls back to State while the job has not terminated, so it is
                    // announced here too.
                    NotifyPropertyChanged(nameof(State), nameof(ResultString));
                }
            }
        }


        /// <summary>
        /// Picks a localized status text. Example: State RUNNING returns the Patching resource
        /// entry Common.WaitForClient whatever the Result is. State TERMINATED with Result Patched
        /// returns DetectJobsView.Result_Patched.
        /// </summary>
        public string ResultString
        {
            get
            {
                if (State == TabPpxdetectjob.State.TERMINATED)
                {
                    switch (Result)
                    {
                        case TabPpxdetectjob.Result.Go:
                            return ResHelper<Patching.Resources.Res>.Get("DetectJobsView.Result_Go");
                        case TabPpxdetectjob.Result.NA:
                            // This key and the fallbacks below come from the shared Controls
                            // resource set, while the job-specific texts come from the Patching
                            // set.
                            return ResHelper<Controls.Resources.Res>.Get("Common.Result_NotApplicable");
                        case TabPpxdetectjob.Result.NotPatched:
                            return ResHelper<Patching.Resources.Res>.Get("DetectJobsView.Result_NotPatched");
                        case TabPpxdetectjob.Result.Patched:
                            return ResHelper<Patching.Resources.Res>.Get("DetectJobsView.Result_Patched");
                        // Any Result value not listed above is shown as the common error text.
                        default:
                            return ResHelper<Controls.Resources.Res>.Get("Common.Error");
                    }
                }
                else
                {
                    switch (State)
                    {
                        case TabPpxdetectjob.State.RUNNING:
                            return ResHelper<Patching.Resources.Res>.Get("Common.WaitForClient");
                        case TabPpxdetectjob.State.ABORTED:
                            return ResHelper<Controls.Resources.Res>.Get("Common.Aborted");
                        // Any non-terminated state other than RUNNING or ABORTED is shown as
                        // unknown.
                        default:
                            return ResHelper<Controls.Resources.Res>.Get("Common.Unknown");
                    }
                }
            }
        }


        public string ServerName
        {
            get
            {
                return _detectJobItem.ServerName;
            }
            set
            {
                if (_detectJobItem.ServerName != value)
                {
                    _detectJobItem.ServerName = value;
                    NotifyPropertyChanged(nameof(ServerName));
                }
            }
        }

        /// <summary>
        /// Stores the item as given, without a null check; the pass-through properties then read
        /// from it on every access.
        /// </summary>
        public DetectJobItemViewModel(DetectJobItem item)
        {
            _detectJobItem = item;
        }
    }
}
