/*
 * Holds the per-server state of the admin console and answers questions about it, and keeps the
 * list of recent logins. AdminServiceSettings keeps a concurrent, case-insensitive map from server
 * name to CommonServerSettings, and its queries read single entries or scan the whole map. A
 * server counts as connected while its entry's Error is None. LastServerLogin stores the last used
 * server, user and auth mode plus up to ten past logins, most recent first. Its nested Item
 * compares server and username ignoring case.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabLogin;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services {
    [Export(typeof(IAdminServiceSettings))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class AdminServiceSettings: IAdminServiceSettings {
        private readonly IAdminSettings _settings;

        /// <summary>
        /// Keys compare case-insensitively, so "Srv" and "srv" name the same entry.
        /// </summary>
        public IDictionary<string, CommonServerSettings> Server { get; private set; }

        public bool IsConnected(string server) {
            // The empty check comes first because a null key would make the dictionary lookup
            // throw.
            return !string.IsNullOrEmpty(server) && Server.ContainsKey(server) && Server[server].Error == MmsRequestError.None; 
        }

        public bool IsSecondaryMms(string server) {
            CommonServerSettings settings;
            return Server.TryGetValue(server, out settings) && settings.IsSecondaryMms;
        }

        /// <summary>
        /// Register takes precedence over demoMode; with neither set the path is empty and only the
        /// base address is returned. UseTestLinks picks which base address is used.
        /// </summary>
        public string GetAcUri(bool register, bool demoMode) {
            var uri = string.Empty;
            if (register) {
                uri = "/#/register";
            }
            else if (demoMode)
            {
                uri = "/#/login/demo";
            }

            return _settings.Param.UseTestLinks
                       ? "https://staging-ac.console.example" + uri
                       : "https://ac.console.example" + uri;
        }

        public bool IsMdmVersion(string server) {
            CommonServerSettings s;
            if (string.IsNullOrEmpty(server) || !Server.TryGetValue(server, out s)) {
                return false;
            }

            // Only the first space-separated token is parsed. "13.2 build 5" gives 13.2, which is
            // at least 13.0, so the result is true; "12.5" gives false, and an unparseable token
            // such as "v13" also gives false.
            var versions = s.MmsVersion.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (versions.Length == 0) {
                return false;
            }

            return Version.TryParse(versions[0], out var version) && version >= new Version("13.0");
        }

        public Access? AccessType(string server)
        {
            // Null means the server is unknown, which callers can tell apart from any real access
            // value.
            if (!Server.TryGetValue(server, out var s))
            {
                return null;
            }

            return s.AccessType;
        }

        public bool HasWriteMode(string server) {
            CommonServerSettings settings;
            return !string.IsNullOrEmpty(server) && Server.TryGetValue(server, out settings) && settings.IsWriteMode;
        }

        public bool IsExchangeOnly(string serverName = null) {
            CommonServerSettings settings;
            // With no name, the check covers every known server. It is true only if at least one
            // server exists and each one has the Exchange flag and no flag other than Exchange and
            // Telemetry. For example, Exchange|Telemetry passes, and Exchange plus any other
            // capability fails.
            if (serverName == null) {
                return Server.Keys.Any() && Server.Keys.All(server => !string.IsNullOrEmpty(server) && Server.TryGetValue(server, out settings) && settings.Capabilities.HasFlag(Capabilities.Exchange) && (settings.Capabilities & ~(Capabilities.Exchange | Capabilities.Telemetry)) == Capabilities.None);
            }

            return !string.IsNullOrEmpty(serverName) && Server.TryGetValue(serverName, out settings) && settings.Capabilities.HasFlag(Capabilities.Exchange) &&(settings.Capabilities & ~(Capabilities.Exchange | Capabilities.Telemetry)) == Capabilities.None;
        }

        public bool HasCapabilities(string server, Capabilities c) {
            CommonServerSettings settings;
            return Server.TryGetValue(server, out settings) && settings.Capabilities.HasFlag(c);
        }

        public bool IsAzureEnvironment(string server)
        {
            CommonServerSettings settings;
            return Server.TryGetValue(server, out settings) && settings.IsAzureEnvironment;
        }

        [ImportingConstructor]
        public AdminServiceSettings(IAdminSettings settings) {
            _settings = settings;
            Server = new ConcurrentDictionary<string, CommonServerSettings>(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Builds a new list on each read from the entries whose Error is None.
        /// </summary>
        public List<string> ConnectedServers => Server.Where(s => s.Value.Error == MmsRequestError.None).Select(s => s.Key).ToList();
    }
    
    public sealed class LastServerLogin : IDeepCloneable<LastServerLogin> {
        public List<Item> Logins { get; set; }
        public string Server { get; set; }
        public string Username { get; set; }

        /// <summary>
        /// The attribute only describes a default for serializers and designers; the property
        /// itself starts as null.
        /// </summary>
        [DefaultValue(1)]
        public int? Auth { get; set; }

        public IEnumerable<string> GetServers() {
            if (Logins == null) {
                return new string[0];
            }

            return Logins.Select(item => item.Server).Distinct(StringComparer.OrdinalIgnoreCase);
        }

        public IEnumerable<string> GetUsernames(string server, int authMode) {
            if (Logins == null) {
                return new string[0];
            }

            return Logins.Where(item => string.Compare(item.Server, server, StringComparison.OrdinalIgnoreCase) == 0 && item.AuthMode == authMode).Select(item => item.Username).Distinct(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// New logins are inserted at index 0, so the first match is the most recent one for that
        /// server and auth mode.
        /// </summary>
        public Item GetItem(string server, int authMode) {
            return Logins == null ? null : Logins.FirstOrDefault(item => string.Compare(item.Server, server, StringComparison.OrdinalIgnoreCase) == 0 && item.AuthMode == authMode);
        }

        public void Update(LoginData data) {
            // The last used server, auth mode and username are always overwritten, even when the
            // login is already in the list.
            Server = data.Server;
            Auth = (int)data.AuthMode;

            Username = data.Username;
            if (Logins == null) {
                Logins = new List<Item>();
            }

            var item = new Item {
                Server = data.Server,
                AuthMode = (int)data.AuthMode,
                Username = data.Username
            };
            // Contains uses Item.Equals, which ignores case in server and username. A new login
            // evicts the last (oldest) entry once ten are stored, so the list stays at ten. A
            // known login is moved to the front: the stored copy is removed and the new item, with
            // its current casing, is inserted. A one-element list already has it at the front.
            if (!Logins.Contains(item)) {
                if (Logins.Count > 9) {
                    Logins.RemoveAt(Logins.Count - 1);
                }

                Logins.Insert(0, item);
            } else if (Logins.Count > 1) {
                Logins.Remove(item);
                Logins.Insert(0, item);
            }
        }

        public LastServerLogin DeepClone() {
            var clone = this.CloneValueTypes();
            // When Logins is set, the copy gets Logins.Clone() in place of the list left by
            // CloneValueTypes.
            if (Logins != null)
            {
                clone.Logins = Logins.Clone();
            }

            return clone;
        }

        public sealed class Item: IDeepCloneable<Item> {
            public string Server { get; set; }
            public int AuthMode { get; set; }
            public string Username { get; set; }

            public override bool Equals(object obj) {
                var item = obj as Item;
                if (item == null) {
                    return false;
                }

                if (ReferenceEquals(this, item)) {
                    return true;
                }

                // Server and username match ignoring case; the auth mode must match exactly.
                return string.Compare(item.Server, Server, StringComparison.OrdinalIgnoreCase) == 0 && string.Compare(item.Username, Username, StringComparison.OrdinalIgnoreCase) == 0 && item.AuthMode == AuthMode;
            }

            public override int GetHashCode() {
                // Both strings are lowercased so that items differing only in letter case get the
                // same hash, in line with Equals.
                return Server.ToLowerInvariant().GetHashCode() ^ Username.ToLowerInvariant().GetHashCode() ^ AuthMode.GetHashCode();
            }

            public Item DeepClone() {
                return this.CloneValueTypes();
            }
        }
    }
}
