/*
 * Wraps a ServerItem as one bindable row in a server list. Getters read straight from the wrapped
 * item. Setters write back into that same instance and raise change notification only when the
 * value differs, so anyone else holding the item sees the change. Derived members format the data
 * for display: dates converted from UTC to local time, a newest engine date, localized state and
 * type strings, and an auto-update warning flag. Some setters also notify the derived names that
 * depend on them.
 */
using System;
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ServerSettings;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Converters;
using Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Resources;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabMms;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.ViewModels
{
    public class ServerItemViewModel : ViewModel
    {
        /// <summary>
        /// Assigned only in the constructor and dereferenced by every member, so the item passed in
        /// must not be null.
        /// </summary>
        private ServerItem _serverItem;

        public ServerItemViewModel(ServerItem item)
        {
            _serverItem = item;
        }

        public ServerItem ServerItem { get { return _serverItem; } }

        #region Authorized Property
        public bool Authorized
        {
            get
            {
                return _serverItem.Authorized;
            }
            set
            {
                // The comparison suppresses notification when the value is unchanged, and the
                // other setters use the same pattern.
                if (_serverItem.Authorized != value)
                {
                    _serverItem.Authorized = value;
                    NotifyPropertyChanged("Authorized");
                }
            }
        }
        #endregion

        #region NetgroupIDParam Property
        public IDParam NetgroupIDParam
        {
            get
            {
                return _serverItem.NetgroupIDParam;
            }
        }
        #endregion

        #region ServerName Property
        public string ServerName
        {
            get
            {
                return _serverItem.ServerName;
            }
        }
        #endregion

        #region ServerType Property
        public NetgroupType ServerType
        {
            get
            {
                return _serverItem.ServerType;
            }
        }
        #endregion

        #region ClientUpdateVersion Property
        public string ClientUpdateVersion
        {
            get
            {
                return _serverItem.ClientUpdateVersion;
            }
            set
            {
                if (_serverItem.ClientUpdateVersion != value)
                {
                    _serverItem.ClientUpdateVersion = value;
                    NotifyPropertyChanged("ClientUpdateVersion");
                }
            }
        }
        #endregion

        #region Engine1Versions Porperty
        public System.Collections.Generic.List<string> Engine1Versions
        {
            get
            {
                return _serverItem.Engine1Versions;
            }
        }
        #endregion

        #region Engine2Versions Porperty
        public System.Collections.Generic.List<string> Engine2Versions
        {
            get
            {
                return _serverItem.Engine2Versions;
            }
        }
        #endregion

        #region DataState Property
        public string DataState
        {
            get
            {
                // Versions from both engine lists are merged without duplicates before the newest
                // date is taken. A date is shown in short "d" format only when it is later than
                // DateTimeEx.MinValue; otherwise the result is empty.
                DateTime dataState = Converter.GetNewestEngineDate(Engine1Versions.Union(Engine2Versions).ToArray());

                if (dataState > DateTimeEx.MinValue)
                    return dataState.ToString("d");
                return string.Empty;
            }
        }
        #endregion
        
        #region NetgroupID property
        public int NetgroupID
        {
            get
            {
                return _serverItem.NetgroupID;
            }
        }

        #endregion

        #region LastAccess Property
        public DateTime? LastAccess
        {
            get
            {
                // A stored UTC time is converted to local time, and a null value passes through as
                // null.
                if (_serverItem.LastAccessUtc.HasValue)
                    return TimeZoneInfo.ConvertTime(_serverItem.LastAccessUtc.Value, TimeZoneInfo.Utc, TimeZoneInfo.Local);
                return _serverItem.LastAccessUtc;
            }
        }
        #endregion

        #region LastAccessString Property
        public string LastAccessString
        {
            get
            {
                // A string is produced only for Subnetwork items with a local access time later
                // than DateTimeEx.MinValue. Every other case returns null rather than an empty
                // string.
                if (ServerType == NetgroupType.Subnetwork && LastAccess != null
                    && LastAccess > DateTimeEx.MinValue)
                    return LastAccess.ToString();

                return null;
            }
        }
        #endregion

        #region Name Property
        public string Name
        {
           get
           {
               return _serverItem.Name;
           }
           set
           {
               if (_serverItem.Name != value)
               {
                   _serverItem.Name = value;
                   NotifyPropertyChanged("Name");
               }
            }
        }
        #endregion

        #region Alias Property
        /// <summary>
        /// Unlike the other members, Alias is held only in this wrapper. It is never written to the
        /// ServerItem and raises no notification.
        /// </summary>
        public string Alias
        {
            get;
            set;
        }
       
        #endregion

        #region NumberOfAssignedClients Property
        public int NumberOfAssignedClients
        {
            get
            {
                return _serverItem.NumberOfAssignedClients;
            }
            set
            {
                if (_serverItem.NumberOfAssignedClients != value)
                {
                    _serverItem.NumberOfAssignedClients = value;
                    NotifyPropertyChanged("NumberOfAssignedClients");
                }
            }
        }
        #endregion

        #region ProgramUpdateDate Property
        public DateTime? ProgramUpdateDate
        {
            get
            {
                return _serverItem.ProgramUpdateDate;
            }
            set
            {
                if (_serverItem.ProgramUpdateDate != value)
                {
                    _serverItem.ProgramUpdateDate = value;
                    NotifyPropertyChanged("ProgramUpdateDate");
                }
            }
        }
        #endregion

        #region ProgramUpdateState Property
        public ProgramUpdateState? ProgramUpdateState
        {
            get
            {
                return _serverItem.ProgramUpdateState;
            }
            set
            {
                if (_serverItem.ProgramUpdateState != value)
                {
                    _serverItem.ProgramUpdateState = value;
                    // ProgramUpdateStateString is derived from this value, so both names are
                    // notified together.
                    NotifyPropertyChanged("ProgramUpdateState", "ProgramUpdateStateString");
                }
            }
        }
        #endregion

        #region ProgramUpdateStateString Property
        public string ProgramUpdateStateString
        {
            get
            {
                // An unauthorized item shows the text for its UnauthorizedReason in place of any
                // update state.
                if (!Authorized)
                {
                    return SecurityStateViewModel.GetUnauthorizedString(_serverItem.UnauthorizedReason);
                }

                return ProgramUpdateStateConverter.Convert(_serverItem.ProgramUpdateState);
            }
        }
        #endregion

        #region ProgramVersion Property
        public string ProgramVersion
        {
            get
            {
                return _serverItem.ProgramVersion;
            }
            set
            {
                if (_serverItem.ProgramVersion != value)
                {
                    _serverItem.ProgramVersion = value;
                    NotifyPropertyChanged("ProgramVersion");
                }
            }
        }
        #endregion

        #region AllowAutoUpdate Property
        public bool? AllowAutoUpdate
        {
            get
            {
                return _serverItem.AllowAutoUpdate;
            }
            set
            {
                if (_serverItem.AllowAutoUpdate != value)
                {
                    _serverItem.AllowAutoUpdate = value;
                    // ShowAutoUpdateWarning depends on this value, so it is notified along with
                    // it.
                    NotifyPropertyChanged("AllowAutoUpdate", "ShowAutoUpdateWarning");
                }
            }
        }
        #endregion

        #region AllowAutoUpdateString Property
        public string AllowAutoUpdateString
        {
            get
            {
                // Only Subnetwork items show an auto-update setting. Only true reads as allowed,
                // so both null and false show the denied text.
                if (ServerType != NetgroupType.Subnetwork)
                    return string.Empty;

                return ResHelper<Res>.Get(AllowAutoUpdate == true ? "ManageServerDialog.lblAllowed" : "ManageServerDialog.lblDenied");
            }
        }
        #endregion

        #region ShowAutoUpdateWarning Property
        public bool ShowAutoUpdateWarning
        {
            get
            {
                // The warning needs an explicit false on a Subnetwork item. A null AllowAutoUpdate
                // shows the denied text but raises no warning.
                return _serverItem.ServerType == NetgroupType.Subnetwork
                       && _serverItem.AllowAutoUpdate == false;
            }
        }
        #endregion

        #region ServerTypeString Property
        public string ServerTypeString
        {
            get
            {
                // The type is turned into its localized display name by the shared node-type
                // converter.
                return Controls.Converters.NodeTypeToLocalizedStringConverter.Convert(ServerType);
            }
        }
        #endregion
    }
}
