/*
 * Exposes one patching overview entry as bindable properties for a list or tree view. Most
 * properties pass reads and writes straight through to the wrapped item. Each setter writes to the
 * item first and then raises change notification, and only when the new value differs from the
 * stored one. The display strings (Yes/No, patch type, state, criticality) are not stored. They
 * are rebuilt from the item on each read, mostly from the shared control resources. Setters whose
 * flag feeds a string also announce that string, so the view re-reads it.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls.Converters;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Patching;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using System;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Patching.ViewModels
{
    /// <summary>
    /// Wraps one PatchingOverviewItem for display. Children lets items nest under other items.
    /// </summary>
    public class OverviewItemViewModel : ViewModel
    {
        /// <summary>
        /// Every forwarding and derived property goes through this field. Setters change this item
        /// in place, and this view model keeps no copy of any value.
        /// </summary>
        private PatchingOverviewItem _patchingOverviewItem;
        /// <summary>
        /// Created once and readonly, so a binding to Children stays attached to the same
        /// collection. Nothing here fills it; callers add the child items.
        /// </summary>
        private readonly ObservableCollectionEx<OverviewItemViewModel> _children = new ObservableCollectionEx<OverviewItemViewModel>();

        /// <summary>
        /// The item must be non-null before any forwarding or derived property is read.
        /// </summary>
        public OverviewItemViewModel(PatchingOverviewItem sig)
        {
            // The item is stored without any check. A bad item only shows up later, when a
            // forwarding or derived property is first read.
            _patchingOverviewItem = sig;
        }

        #region PatchingOverviewItem

        public PatchingOverviewItem PatchingOverviewItem
        {
            get
            {
                return _patchingOverviewItem;
            }
            set
            {
                // Replacing the item announces only PatchingOverviewItem. Views bound to forwarded
                // or derived properties are not refreshed.
                if (_patchingOverviewItem != value)
                {
                    // The field is assigned before the notification fires. A handler that reads
                    // PatchingOverviewItem during the event therefore already gets the new item.
                    _patchingOverviewItem = value;
                    NotifyPropertyChanged(nameof(PatchingOverviewItem));
                }
            }
        }

        #endregion PatchingOverviewItem

        #region Children

        /// <summary>
        /// Gets all children assigned to this item.
        /// </summary>
        public ObservableCollectionEx<OverviewItemViewModel> Children
        {
            get
            {
                // Each read returns the same instance. Items that callers add or remove are
                // reported by the collection itself, not by this property.
                return _children;
            }
        }

        #endregion Children

        #region HasDetails

        /// <summary>
        /// Has no setter, so it never raises a change notification here.
        /// </summary>
        public bool HasDetails
        {
            get
            {
                // Read from the item each time. Any change to the item's flag reaches the view
                // only when something else causes a re-read.
                return _patchingOverviewItem.HasDetails;
            }
        }

        #endregion HasDetails

        #region MachineName

        public string MachineName
        {
            get
            {
                return _patchingOverviewItem.MachineName;
            }
            set
            {
                // String inequality compares text, not references. Assigning an equal name held in
                // a different string object raises no event.
                if (_patchingOverviewItem.MachineName != value)
                {
                    _patchingOverviewItem.MachineName = value;
                    // Only MachineName is announced. MachineNameParam, which also comes from the
                    // item, is not raised here.
                    NotifyPropertyChanged(nameof(MachineName));
                }
            }
        }

        #endregion MachineName

        #region PatchID

        public int PatchID
        {
            get
            {
                return _patchingOverviewItem.PatchID;
            }
            set
            {
                if (_patchingOverviewItem.PatchID != value)
                {
                    _patchingOverviewItem.PatchID = value;
                    // PatchIDParam is not announced when PatchID changes, so a binding to it keeps
                    // its old value until it is read again for another reason.
                    NotifyPropertyChanged(nameof(PatchID));
                }
            }
        }

        #endregion PatchID

        #region CanUninstall

        public bool CanUninstall
        {
            get
            {
                return _patchingOverviewItem.CanUninstall;
            }
            set
            {
                if (_patchingOverviewItem.CanUninstall != value)
                {
                    _patchingOverviewItem.CanUninstall = value;
                    NotifyPropertyChanged(nameof(CanUninstall));
                }
            }
        }

        #endregion CanUninstall

        #region IsBlacklisted

        public bool IsBlacklisted
        {
            get
            {
                return _patchingOverviewItem.IsBlacklisted;
            }
            set
            {
                if (_patchingOverviewItem.IsBlacklisted != value)
                {
                    // The new value is written before the two names are raised, so the derived
                    // text read by handlers already reflects it.
                    _patchingOverviewItem.IsBlacklisted = value;
                    // IsBlacklistedString is derived from this flag and is announced in the same
                    // call.
                    NotifyPropertyChanged(nameof(IsBlacklisted), nameof(IsBlacklistedString));
                }
            }
        }

        #endregion IsBlacklisted

        #region IsWithdrawn

        public bool IsWithdrawn
        {
            get
            {
                return _patchingOverviewItem.IsWithdrawn;
            }
            set
            {
                if (_patchingOverviewItem.IsWithdrawn != value)
                {
                    _patchingOverviewItem.IsWithdrawn = value;
                    // IsWithdrawnString is derived from this flag and is announced in the same
                    // call.
                    NotifyPropertyChanged(nameof(IsWithdrawn), nameof(IsWithdrawnString));
                }
            }
        }

        #endregion IsWithdrawn

        #region IsBlacklistedString

        public string IsBlacklistedString
        {
            get
            {
                // Goes through the IsBlacklisted property, so it always shows the current flag.
                // The Yes and No texts are looked up again on each read.
                return IsBlacklisted ? ResHelper<Controls.Resources.Res>.Get("Common.Yes") : ResHelper<Controls.Resources.Res>.Get("Common.No");
            }
        }
        #endregion IsBlacklistedString

        #region IsWithdrawnString

        public string IsWithdrawnString
        {
            get
            {
                // Same pattern as IsBlacklistedString: true shows the Yes text, false shows the No
                // text, both from the shared control resources.
                return IsWithdrawn ? ResHelper<Controls.Resources.Res>.Get("Common.Yes") : ResHelper<Controls.Resources.Res>.Get("Common.No");
            }
        }
        #endregion IsWithdrawnString


        #region PatchTypeString

        /// <summary>
        /// Reads IsPatch, which has no setter in this class. No change notification is ever raised
        /// for this text.
        /// </summary>
        public string PatchTypeString
        {
            get
            {
                // Reads through the PatchingOverviewItem property instead of the field. Both lead
                // to the same item, so the result is the same. True gives the patch text, false
                // gives the full-installer text.
                return PatchingOverviewItem.IsPatch ? ResHelper<Controls.Resources.Res>.Get("Common.Patch") : ResHelper<Controls.Resources.Res>.Get("Common.FullInstaller");
            }
        }
        #endregion PatchTypeString

        #region PatchTitle

        public string PatchTitle
        {
            get
            {
                return _patchingOverviewItem.PatchTitle;
            }
            set
            {
                if (_patchingOverviewItem.PatchTitle != value)
                {
                    _patchingOverviewItem.PatchTitle = value;
                    NotifyPropertyChanged(nameof(PatchTitle));
                }
            }
        }

        #endregion PatchTitle

        #region PatchProduct

        public string PatchProduct
        {
            get
            {
                return _patchingOverviewItem.PatchProduct;
            }
            set
            {
                if (_patchingOverviewItem.PatchProduct != value)
                {
                    _patchingOverviewItem.PatchProduct = value;
                    NotifyPropertyChanged(nameof(PatchProduct));
                }
            }
        }

        #endregion PatchProduct

        #region PatchVendor

        public string PatchVendor
        {
            get
            {
                return _patchingOverviewItem.PatchVendor;
            }
            set
            {
                if (_patchingOverviewItem.PatchVendor != value)
                {
                    _patchingOverviewItem.PatchVendor = value;
                    NotifyPropertyChanged(nameof(PatchVendor));
                }
            }
        }

        #endregion PatchVendor

        #region State

        public TabPpxclientpatchstate.State? State
        {
            get
            {
                return _patchingOverviewItem.State;
            }
            set
            {
                // The comparison on nullable values is lifted. Null against null counts as equal
                // and raises nothing. Null against any value counts as different, so clearing a
                // set State does notify both names.
                if (_patchingOverviewItem.State != value)
                {
                    _patchingOverviewItem.State = value;
                    // StateString is derived from State, so it is announced with it.
                    NotifyPropertyChanged(nameof(State), nameof(StateString));
                }
            }
        }

        #endregion State

        /// <summary>
        /// A null State shows the unknown text. A State value without a case shows the not-tested
        /// text, not the unknown text. NA uses "Common.NotApplicable" here, while the detect job
        /// view uses "Common.Result_NotApplicable".
        /// </summary>
        public string StateString
        {
            get
            {
                // This null test must come first. Reading State.Value on an empty nullable throws
                // InvalidOperationException.
                if (!State.HasValue)
                    return ResHelper<Controls.Resources.Res>.Get("Common.Unknown");

                // State is read again through its getter rather than cached. It returns the same
                // value as the check above unless the item changes between the two reads.
                switch (State.Value)
                {
                    case TabPpxclientpatchstate.State.NA:
                        return ResHelper<Controls.Resources.Res>.Get("Common.NotApplicable");

                    case TabPpxclientpatchstate.State.NotInstalled:
                        return ResHelper<Controls.Resources.Res>.Get("Common.NotInstalled");

                    case TabPpxclientpatchstate.State.Installed:
                        return ResHelper<Controls.Resources.Res>.Get("Common.Installed");

                    case TabPpxclientpatchstate.State.InstalledNeedsReboot:
                        return ResHelper<Controls.Resources.Res>.Get("Common.InstalledNeedsReboot");

                    case TabPpxclientpatchstate.State.DeInstalledNeedsReboot:
                        return ResHelper<Controls.Resources.Res>.Get("Common.DeInstalledNeedsReboot");

                    case TabPpxclientpatchstate.State.Installing:
                        return ResHelper<Controls.Resources.Res>.Get("Common.Installing");

                    case TabPpxclientpatchstate.State.Detecting:
                        return ResHelper<Controls.Resources.Res>.Get("Common.Detecting");

                    // Uninstalling maps to a key with a different name,
                    // "Common.UninstallInProgress".
                    case TabPpxclientpatchstate.State.Uninstalling:
                        return ResHelper<Controls.Resources.Res>.Get("Common.UninstallInProgress");

                    default:
                        // Any enum value that has no case above, including values added to the
                        // enum later, lands here and shows the not-tested text.
                        return ResHelper<Controls.Resources.Res>.Get("Common.NotTested");
                }
            }
        }

        #region ServerName

        public string ServerName
        {
            get
            {
                return _patchingOverviewItem.ServerName;
            }
            set
            {
                if (_patchingOverviewItem.ServerName != value)
                {
                    _patchingOverviewItem.ServerName = value;
                    NotifyPropertyChanged(nameof(ServerName));
                }
            }
        }

        #endregion ServerName

        #region ReleaseDate

        public DateTime ReleaseDate
        {
            get
            {
                return _patchingOverviewItem.ReleaseDate;
            }
            set
            {
                // DateTime equality compares only ticks and ignores Kind. A new value with the
                // same ticks but a different Kind counts as equal, so it is neither stored nor
                // announced.
                if (_patchingOverviewItem.ReleaseDate != value)
                {
                    _patchingOverviewItem.ReleaseDate = value;
                    NotifyPropertyChanged(nameof(ReleaseDate));
                }
            }
        }

        #endregion ReleaseDate


        /// <summary>
        /// Converted on every read. Criticality has no setter here, so no notification is raised
        /// for this text.
        /// </summary>
        public string CriticalityString
        {
            get
            {
                // The item's Criticality is handed to the converter's static Convert method. The
                // text this view model shows is whatever that method returns for the value.
                return PriorityToStringConverter.Convert(_patchingOverviewItem.Criticality);
            }
        }


        /// <summary>
        /// Passed through read-only from the wrapped item.
        /// </summary>
        public IDParam PatchIDParam
        {
            get
            {
                // Read-only and never announced by this class. A change to PatchID does not
                // refresh bindings that use this value.
                return _patchingOverviewItem.PatchIDParam;
            }
        }


        /// <summary>
        /// Like PatchIDParam, this is read-only and passed through from the item. It is never
        /// raised, even when the MachineName setter changes the machine name.
        /// </summary>
        public NameParam MachineNameParam
        {
            get
            {
                return _patchingOverviewItem.MachineNameParam;
            }
        }
    }
}
