/*
 * Wraps one ServerLogItem record for display, exposing its fields as bindable properties that read
 * and write straight through to the wrapped item. Each setter raises a change notification only
 * when the new value differs from the stored one. Display-only properties derive text: the source
 * becomes a localized resource string, some states replace the stored message with resource text,
 * and the alias is looked up in the admin settings by server name. Every property except
 * ServerLogItem dereferences the wrapped item, so they throw while it is null.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls.Converters;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    using System;

    using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
    using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Serverlog;
    using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant;
    using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabServerlog;

    public sealed class ServerLogItemViewModel : ViewModelBase
    {
        /// <summary>
        /// Read only by Alias, to map a server name to its display alias.
        /// </summary>
        private readonly IAdminSettings _settings;
        private ServerLogItem _serverLogItem;

        public ServerLogItem ServerLogItem
        {
            get { return this._serverLogItem; }
            set
            {
                // Assigning an item that compares equal by != raises nothing; a new item raises
                // only this property's notification, not one per dependent field such as Date or
                // Message.
                if (this._serverLogItem != value)
                {
                    this._serverLogItem = value;
                    NotifyPropertyChanged(nameof(ServerLogItem));
                }
            }
        }

        /// <summary>
        /// Recomputed on every read from the current ServerName; changing ServerName does not raise
        /// a notification for Alias.
        /// </summary>
        public string Alias => _settings.GetServerAlias(ServerName);

        public DateTime Date
        {
            get { return this._serverLogItem.Date; }
            set
            {
                if (this._serverLogItem.Date != value)
                {
                    // The value is stored on the wrapped item itself, not in a copy kept by this
                    // view model.
                    this._serverLogItem.Date = value;
                    this.NotifyPropertyChanged(nameof(Date));
                }
            }
        }

        public bool IsRead
        {
            get { return this._serverLogItem.IsRead; }
            set
            {
                if (this._serverLogItem.IsRead != value)
                {
                    this._serverLogItem.IsRead = value;
                    this.NotifyPropertyChanged(nameof(IsRead));
                }
            }
        }

        /// <summary>
        /// Read-only passthrough with no setter, so no notification is ever raised for it.
        /// </summary>
        public IDParam IDParam => this._serverLogItem.IDParam;

        public LogType LogType
        {
            get { return this._serverLogItem.LogType; }
            set
            {
                if (this._serverLogItem.LogType != value)
                {
                    this._serverLogItem.LogType = value;
                    this.NotifyPropertyChanged(nameof(LogType));
                }
            }
        }

        /// <summary>
        /// Derived from LogType on each read; it raises no notification of its own when LogType
        /// changes.
        /// </summary>
        public string LogTypeString => ServerLogTypeToStringConverter.Convert(LogType);

        public string SourceString
        {
            get
            {
                // Each listed source maps to a resource key; for example Source.MacClient returns
                // the text for "LogsView.MacClient". Any source not listed here falls through to
                // the empty string below.
                switch (Source)
                {
                    case Source.Client: return ResHelper<Controls.Resources.Res>.Get("Common.Client");
                    case Source.ExchangeServer: return ResHelper<Controls.Resources.Res>.Get("LogsView.SourceExchange");
                    case Source.MobileDevice: return ResHelper<Controls.Resources.Res>.Get("Common.Sender_MMS");
                    case Source.SecondaryServer: return ResHelper<Controls.Resources.Res>.Get("LogsView.SourceSecondary");
                    case Source.SubnetSensor: return ResHelper<Controls.Resources.Res>.Get("LogsView.SourceSubnet");
                    case Source.WindowsClient: return ResHelper<Controls.Resources.Res>.Get("LogsView.WindowsClient");
                    case Source.WindowsLightAgent: return ResHelper<Controls.Resources.Res>.Get("LogsView.WindowsLightAgent");
                    case Source.LinuxClient: return ResHelper<Controls.Resources.Res>.Get("LogsView.LinuxClient");
                    case Source.LinuxLightAgent: return ResHelper<Controls.Resources.Res>.Get("LogsView.LinuxLightAgent");
                    case Source.MacClient: return ResHelper<Controls.Resources.Res>.Get("LogsView.MacClient");
                    case Source.RemoteScanWindowsAgent: return ResHelper<Controls.Resources.Res>.Get("LogsView.RemoteScanServerAgent");
                }
                return string.Empty;
            }
        }

        public string MachineName
        {
            get { return this._serverLogItem.MachineName; }
            set
            {
                if (this._serverLogItem.MachineName != value)
                {
                    this._serverLogItem.MachineName = value;
                    this.NotifyPropertyChanged(nameof(MachineName));
                }
            }
        }

        public int ID
        {
            get { return this._serverLogItem.ID; }
            set
            {
                if (this._serverLogItem.ID != value)
                {
                    this._serverLogItem.ID = value;
                    this.NotifyPropertyChanged(nameof(ID));
                }
            }
        }

        public string ServerName
        {
            get { return this._serverLogItem.ServerName; }
            set
            {
                if (this._serverLogItem.ServerName != value)
                {
                    this._serverLogItem.ServerName = value;
                    this.NotifyPropertyChanged(nameof(ServerName));
                }
            }
        }

        public string Message
        {
            get
            {
                // Five database and group states override the stored text: for State.DbPaused the
                // result is the "LogsView.DbPaused" resource, whatever Message holds. Any other
                // state returns the stored message unchanged.
                switch (this._serverLogItem.State)
                {
                    case State.NoGroupFound: return ResHelper<Controls.Resources.Res>.Get("LogsView.StateNoGroupFound");
                    case State.DbOk: return ResHelper<Controls.Resources.Res>.Get("LogsView.StateDbOk");
                    case State.DbPaused: return ResHelper<Controls.Resources.Res>.Get("LogsView.DbPaused");
                    case State.DbInSingleUserMode: return ResHelper<Controls.Resources.Res>.Get("LogsView.DbInSingleUserMode");
                    case State.DbError: return ResHelper<Controls.Resources.Res>.Get("LogsView.DbError");
                }
                // Reached for every state not matched above, so this can be null if the item's
                // Message is null.
                return this._serverLogItem.Message;
            }
        }

        public Source Source
        {
            get { return this._serverLogItem.Source; }
            set
            {
                if (this._serverLogItem.Source != value)
                {
                    this._serverLogItem.Source = value;
                    this.NotifyPropertyChanged(nameof(Source));
                }
            }
        }

        /// <summary>
        /// Read-only passthrough to the tenant of the wrapped item.
        /// </summary>
        public TenantItem Tenant => this._serverLogItem.Tenant;

        public ServerLogItemViewModel(ServerLogItem item, IAdminSettings settings)
        {
            // Settings are assigned before the item so Alias has them as soon as the item set
            // below raises its notification.
            _settings = settings;
            // Goes through the property setter, so a ServerLogItem change notification is raised
            // during construction.
            ServerLogItem = item;
        }
    }
}
