/*
 * Exposes a patch settings record to the UI, passing most options straight through with change
 * notification only on an actual difference. The auto-patch choice is not stored as one value.
 * AutoPatchMode is derived from the two flags EnableAutoDeploy and EnableAutoDetect and writes
 * both of them back, so a successful set leaves one consistent combination.
 * DisplayAutoDeployWarning is computed from ActivatePatchManagement and AutoPatchMode, so the
 * setters that can change either of them also announce it. The wrapped record comes from the
 * constructor and must be non-null before any option is read.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Patching;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Patching.ViewModels
{
    /// <summary>
    /// A <see cref="ViewModel"/> for <see cref="PatchSettings"/>.
    /// </summary>
    public class PatchSettingsItemViewModel : ViewModel
    {
        /// <summary>
        /// Record that all option properties read from and write into; it is replaced as a whole
        /// through PatchSettings.
        /// </summary>
        private PatchSettings _patchSettings;

        /// <summary>
        /// Replacing the settings announces PatchSettings together with the individual options
        /// and DisplayAutoDeployWarning, so bound views are refreshed.
        /// </summary>
        public PatchSettings PatchSettings
        {
            get
            {
                return _patchSettings;
            }
            set
            {
                if (_patchSettings != value)
                {
                    _patchSettings = value;
                    NotifyPropertyChanged(nameof(PatchSettings), nameof(AllowPatchRejects), nameof(TrayIconMode),
                        nameof(AllowPatchRequests), nameof(ActivatePatchManagement), nameof(AutoPatchMode),
                        nameof(DisplayAutoDeployWarning), nameof(LockClientWhilePatching),
                        nameof(NumberOfPatchRetries), nameof(TimeBetweenPatchRetries));
                }
            }
        }


        public bool? AllowPatchRejects
        {
            get
            {
                return _patchSettings.AllowPatchRejects;
            }
            set
            {
                // Nullable comparison treats a move from null to false, or the reverse, as a
                // change, so setting or clearing an unset option is written and announced.
                if (_patchSettings.AllowPatchRejects != value)
                {
                    _patchSettings.AllowPatchRejects = value;
                    NotifyPropertyChanged(nameof(AllowPatchRejects));
                }
            }
        }


        public TrayIconModeType? TrayIconMode
        {
            get
            {
                return _patchSettings.TrayIconMode;
            }
            set
            {
                if (_patchSettings.TrayIconMode != value)
                {
                    _patchSettings.TrayIconMode = value;
                    NotifyPropertyChanged(nameof(TrayIconMode));
                }
            }
        }


        public bool? AllowPatchRequests
        {
            get
            {
                return _patchSettings.AllowPatchRequests;
            }
            set
            {
                if (_patchSettings.AllowPatchRequests != value)
                {
                    _patchSettings.AllowPatchRequests = value;
                    NotifyPropertyChanged(nameof(AllowPatchRequests));
                }
            }
        }


        public bool? ActivatePatchManagement
        {
            get
            {
                return _patchSettings.ActivatePatchManagement;
            }
            set
            {
                if (_patchSettings.ActivatePatchManagement != value)
                {
                    _patchSettings.ActivatePatchManagement = value;
                    // The warning depends on this flag, so its binding is refreshed along with it.
                    NotifyPropertyChanged(nameof(ActivatePatchManagement), nameof(DisplayAutoDeployWarning));
                }
            }
        }


        /// <summary>
        /// Null when either flag is unset. Deploy outranks detect: both true reads as AutoDeploy,
        /// deploy false with detect true reads as AutoDetect, and both false reads as Disabled.
        /// </summary>
        public AutoPatch? AutoPatchMode
        {
            get
            {
                if (_patchSettings.EnableAutoDeploy == null ||
                    _patchSettings.EnableAutoDetect == null)
                    return null;

                if (_patchSettings.EnableAutoDeploy.Value)
                    return AutoPatch.AutoDeploy;
                else if (_patchSettings.EnableAutoDetect.Value)
                    return AutoPatch.AutoDetect;
                else
                    return AutoPatch.Disabled;
            }
            set
            {
                // Compares against the derived mode rather than the raw flags, so a write that
                // maps to the current mode is skipped.
                if (AutoPatchMode != value)
                {
                    // Each case writes both flags, so the stored pair matches exactly the chosen
                    // mode. A null value matches no case and leaves the flags as they were.
                    switch (value)
                    {
                        case AutoPatch.AutoDeploy:
                            _patchSettings.EnableAutoDeploy = true;
                            _patchSettings.EnableAutoDetect = false;
                            break;
                        case AutoPatch.AutoDetect:
                            _patchSettings.EnableAutoDeploy = false;
                            _patchSettings.EnableAutoDetect = true;
                            break;
                        case AutoPatch.Disabled:
                            _patchSettings.EnableAutoDeploy = false;
                            _patchSettings.EnableAutoDetect = false;
                            break;
                    }

                    // The warning is derived from the mode, so both names are announced together.
                    NotifyPropertyChanged(nameof(AutoPatchMode), nameof(DisplayAutoDeployWarning));
                }
            }
        }


        /// <summary>
        /// An unset ActivatePatchManagement counts as active, and an unset mode counts as Disabled.
        /// Example: activation null, deploy true and detect false gives true, while activation
        /// false gives false whatever the mode is.
        /// </summary>
        public bool DisplayAutoDeployWarning
        {
            get
            {
                return ActivatePatchManagement.GetValueOrDefault(true) &&
                       AutoPatchMode.GetValueOrDefault(AutoPatch.Disabled) == AutoPatch.AutoDeploy;
            }
        }


        public bool? LockClientWhilePatching
        {
            get
            {
                return _patchSettings.LockClientWhilePatching;
            }
            set
            {
                if (_patchSettings.LockClientWhilePatching != value)
                {
                    _patchSettings.LockClientWhilePatching = value;
                    NotifyPropertyChanged(nameof(LockClientWhilePatching));
                }
            }
        }


        /// <summary>
        /// Passed through unchanged; no range is enforced here, so null, zero or negative values
        /// reach the record as given.
        /// </summary>
        public int? NumberOfPatchRetries
        {
            get
            {
                return _patchSettings.NumberOfPatchRetries;
            }
            set
            {
                if (_patchSettings.NumberOfPatchRetries != value)
                {
                    _patchSettings.NumberOfPatchRetries = value;
                    NotifyPropertyChanged(nameof(NumberOfPatchRetries));
                }
            }
        }


        public int? TimeBetweenPatchRetries
        {
            get
            {
                return _patchSettings.TimeBetweenPatchRetries;
            }
            set
            {
                if (_patchSettings.TimeBetweenPatchRetries != value)
                {
                    _patchSettings.TimeBetweenPatchRetries = value;
                    NotifyPropertyChanged(nameof(TimeBetweenPatchRetries));
                }
            }
        }


        /// <summary>
        /// Stores the record without a null check; every option property dereferences it.
        /// </summary>
        public PatchSettingsItemViewModel(PatchSettings settings)
        {
            _patchSettings = settings;
        }
    }
}
