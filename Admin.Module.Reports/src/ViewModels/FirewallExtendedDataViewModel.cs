/*
 * Wraps one FirewallExtendedData record for display in the reports module. Most properties read
 * and write straight through to the wrapped record and raise a change notification only when the
 * new value differs from the stored one. ApplicationName, Reason and ReferenceApplication show the
 * localized unknown text in place of a null or empty value. Ports is read-only, and IsSelected is
 * selection state kept on the wrapper itself rather than in the record.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.Resources;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabPolicy;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.ViewModels
{
    public sealed class FirewallExtendedDataViewModel : ViewModelBase
    {
        /// <summary>
        /// The record is stored without raising a notification. It must not be null, because every
        /// getter except IsSelected reads through it.
        /// </summary>
        public FirewallExtendedDataViewModel(FirewallExtendedData data)
        {
            _firewallExtendedData = data;
        }

        private FirewallExtendedData _firewallExtendedData;
        /// <summary>
        /// Replacing the record raises a notification only under this name; the other properties
        /// read from the new record the next time they are read.
        /// </summary>
        public FirewallExtendedData FirewallExtendedData
        {
            get { return _firewallExtendedData; }
            set
            {
                if (_firewallExtendedData != value)
                {
                    _firewallExtendedData = value;
                    NotifyPropertyChanged("FirewallExtendedData");
                }
            }
        }

        /// <summary>
        /// The getter returns the localized unknown text for a null or empty name, but the setter
        /// compares against the raw stored value. For example, with null stored, assigning that
        /// unknown text counts as a change and is written into the record as the name.
        /// </summary>
        public string ApplicationName
        {
            get
            {
                if (!string.IsNullOrEmpty(_firewallExtendedData.ApplicationName))
                {
                    return _firewallExtendedData.ApplicationName;
                }
                return ResHelper<Admin.Controls.Resources.Res>.Get("Common.Unknown");
            }
            set { if (_firewallExtendedData.ApplicationName != value) { _firewallExtendedData.ApplicationName = value; NotifyPropertyChanged("ApplicationName"); } }
        }

        public Direction Direction
        {
            get { return _firewallExtendedData.Direction; }
            set { if (_firewallExtendedData.Direction != value) { _firewallExtendedData.Direction = value; NotifyPropertyChanged("Direction"); } }
        }

        public string EndPort
        {
            get { return _firewallExtendedData.EndPort; }
            set { if (_firewallExtendedData.EndPort != value) { _firewallExtendedData.EndPort = value; NotifyPropertyChanged("EndPort"); } }
        }

        public int ID
        {
            get { return _firewallExtendedData.ID; }
            set { if (_firewallExtendedData.ID != value) { _firewallExtendedData.ID = value; NotifyPropertyChanged("ID"); } }
        }

        public string Name
        {
            get { return _firewallExtendedData.Name; }
            set { if (_firewallExtendedData.Name != value) { _firewallExtendedData.Name = value; NotifyPropertyChanged("Name"); } }
        }

        public int PolicyId
        {
            get { return _firewallExtendedData.PolicyId; }
            set { if (_firewallExtendedData.PolicyId != value) { _firewallExtendedData.PolicyId = value; NotifyPropertyChanged("PolicyId"); } }
        }

        /// <summary>
        /// Has no setter; it only exposes the record's port text.
        /// </summary>
        public string Ports { get { return _firewallExtendedData.Ports; } }

        public int ProfileId
        {
            get { return _firewallExtendedData.ProfileId; }
            set { if (_firewallExtendedData.ProfileId != value) { _firewallExtendedData.ProfileId = value; NotifyPropertyChanged("ProfileId"); } }
        }

        public int Protocol
        {
            get { return _firewallExtendedData.Protocol; }
            set { if (_firewallExtendedData.Protocol != value) { _firewallExtendedData.Protocol = value; NotifyPropertyChanged("Protocol"); } }
        }

        /// <summary>
        /// Uses the same unknown-text fallback as ApplicationName, applied to an empty reason.
        /// </summary>
        public string Reason
        {
            get
            {
                if (!string.IsNullOrEmpty(_firewallExtendedData.Reason))
                {
                    return _firewallExtendedData.Reason;
                }
                return ResHelper<Admin.Controls.Resources.Res>.Get("Common.Unknown");
            }
            set { if (_firewallExtendedData.Reason != value) { _firewallExtendedData.Reason = value; NotifyPropertyChanged("Reason"); } }
        }

        /// <summary>
        /// Uses the same unknown-text fallback as ApplicationName, applied to an empty reference
        /// application.
        /// </summary>
        public string ReferenceApplication
        {
            get
            {
                if (!string.IsNullOrEmpty(_firewallExtendedData.ReferenceApplication))
                {
                    return _firewallExtendedData.ReferenceApplication;
                }
                return ResHelper<Admin.Controls.Resources.Res>.Get("Common.Unknown");
            }
            set { if (_firewallExtendedData.ReferenceApplication != value) { _firewallExtendedData.ReferenceApplication = value; NotifyPropertyChanged("ReferenceApplication"); } }
        }

        public string StartPort
        {
            get { return _firewallExtendedData.StartPort; }
            set { if (_firewallExtendedData.StartPort != value) { _firewallExtendedData.StartPort = value; NotifyPropertyChanged("StartPort"); } }
        }

        private bool _isSelected;

        /// <summary>
        /// Not part of the record; it exists only on this wrapper and changes only through its own
        /// setter.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected != value) { _isSelected = value; NotifyPropertyChanged("IsSelected"); }
            }
        }
    }
}
