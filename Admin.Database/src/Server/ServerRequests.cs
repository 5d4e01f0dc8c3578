/*
 * Translates console requests about account logins, mail groups, licenses, backup, cleanup and
 * sync settings into remote calls against one or more named management servers. Calls that span
 * several servers build a task list with one TaskParam per server and hand it to
 * RequestManager.Service.Execute; each result carries the server it came from, so rows can be
 * converted and tagged with their origin. Single-server calls use the generic Execute overload and
 * unwrap its Value. Settings readers fold every server's answer into one item through
 * ObjectComparer.UpdateDiff. GetServerSettings is the heaviest path: it reads each server's MMS
 * info, then runs further batched queries to fill in license, upload and Exchange data.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IdentityModel;
using System.Linq;
using System.Text;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ServerSettings;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant;
using Dalnolio.AntiVirus.Business.Admin.Database.Resources;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.LegacyAdminService;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Server;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Tenant;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Controllers;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;
using SyncSettings = Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.SyncSettings;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Server
{
    /// <summary>
    /// Stateless apart from the RequestManager held by the base class, so one instance can serve
    /// any set of servers; every public method takes the target server names or server-tagged
    /// parameters explicitly.
    /// </summary>
    public sealed class ServerRequests : MmsRequestClient
    {
        /// <summary>
        /// The request manager is passed to MmsRequestClient, and every method here reaches the
        /// remote services through its Service property.
        /// </summary>
        public ServerRequests(RequestManager requestManager)
            : base(requestManager)
        { }

        /// <summary>
        /// Returns a flat list of logins from all given servers, each row converted with the name
        /// of the server it was read from.
        /// </summary>
        public List<AccountLoginItem> GetAccountLoginItems(List<string> serverNames)
        {
            // One task per server name; a duplicated name produces a duplicated task and so
            // duplicated rows.
            var tasks = serverNames.Select(server => new TaskParam<IServerWcfController, List<Login>>
            {
                Server = server,
                Action = s => s.GetLogins()
            }).ToList();

            return RequestManager.Service.Execute(tasks).SelectMany(r => r.Value.Select(row => AccountLoginItem.Convert(row, r.Server))).ToList();
        }

        /// <summary>
        /// Creates one login per item on the server named in that item, one request after another,
        /// and returns the new IDs in the same order as the input items.
        /// </summary>
        public List<long> AddAccountLogin(List<AccountLoginItem> items)
        {
            var result = new List<long>();
            foreach (var accountLoginItem in items)
            {
                var param = new LoginParam
                {
                    LoginType    = (int)accountLoginItem.LoginType,
                    Name         = accountLoginItem.Name,
                    Password     = accountLoginItem.Password,
                    Access       = (int)accountLoginItem.AccessType
                };

                var r = RequestManager.Service.Execute<IServerWcfController, long>(accountLoginItem.ServerName, s => s.CreateLogin(param), true, true);
                result.Add(r.Value);
            }
            return result;
        }

        /// <summary>
        /// Sends ID, type, name and access only; unlike UpdateAccountLoginPassword, the parameter
        /// leaves Password unset.
        /// </summary>
        public void UpdateAccountLoginById(AccountLoginItem item)
        {
            var param = new LoginParam
            {
                Id         = item.ID,
                LoginType  = (int)item.LoginType,
                Name       = item.Name,
                Access     = (int)item.AccessType
            };

            RequestManager.Service.Execute<IServerWcfController>(item.ServerName, s => s.UpdateLogin(param), true, true);
        }

        public void UpdateAccountLoginPassword(AccountLoginItem item)
        {
            var param = new LoginParam
            {
                Id         = item.ID,
                LoginType  = (int)item.LoginType,
                Name       = item.Name,
                Access     = (int)item.AccessType,
                Password   = item.Password
            };

            RequestManager.Service.Execute<IServerWcfController>(item.ServerName, s => s.UpdateLogin(param), true, true);
        }

        /// <summary>
        /// Keys are server names and values are the login IDs to delete on that server, so each
        /// server receives exactly one DeleteLogin call carrying its whole ID list.
        /// </summary>
        public void DeleteAccountLogin(Dictionary<string, List<long>> ids)
        {
            var tasks = ids.Select(elem => new TaskParam<IServerWcfController>
            {
                Server = elem.Key,
                Action = s => s.DeleteLogin(elem.Value)
            }).ToList();

            RequestManager.Service.Execute(tasks);
        }

        /// <summary>
        /// The same settings are sent to every listed server; Convert runs inside the lambda, so it
        /// runs once for each server.
        /// </summary>
        public void SetMailOptions(MailServerSettingsItem param, List<string> serverNames)
        {
            var tasks = serverNames.Select(server => new TaskParam<IServerWcfController>
            {
                Server = server,
                Action = s => s.SetMailServerSettings(param.Convert())
            }).ToList();

            RequestManager.Service.Execute(tasks);
        }

        /// <summary>
        /// Key names the server to ask, Value is the path that server should check.
        /// </summary>
        public bool CheckPathForArchive(ItemPair<string,string> path)
        {
            return RequestManager.Service.Execute<IServerWcfController, bool>(path.Key, s => s.CheckPathForArchive(path.Value), true, true).Value;
        }

        /// <summary>
        /// Counts clients of the given node type on each server and returns them keyed by server
        /// name. The lookup ignores case, so later code can match names regardless of casing; if
        /// two names differ only in case, the later result overwrites the earlier.
        /// </summary>
        private IDictionary<string,int> GetClientCount(IEnumerable<string> serverNames, NodeType type)
        {
            var tasks = serverNames.Select(server => new TaskParam<INodeWcfController, int>
            {
                Server = server,
                Action = c => c.GetClientCount((int)type)
            }).ToList();
            var result = RequestManager.Service.Execute(tasks);

            var dictionary = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            foreach (var sr in result)
            {
                dictionary[sr.Server] = sr.Value;
            }
            return dictionary;
        }

        /// <summary>
        /// Builds one CommonServerSettings per answering server from its MMS info, then enriches
        /// them with license, upload, Exchange and access data from further batched queries. It
        /// also records each server's query page size in the request manager as a side effect.
        /// </summary>
        public List<CommonServerSettings> GetServerSettings(IEnumerable<string> serverNames, string language)
        {
            CultureInfo cultureInfo = null;
            // A missing or unknown language leaves cultureInfo null; the exception from
            // GetCultureInfo is swallowed so a bad code only affects how titles are localized, not
            // the whole request.
            try
            {
                if (!string.IsNullOrEmpty(language))
                {
                    cultureInfo = CultureInfo.GetCultureInfo(language);
                }
            }
            catch
            {
            }

            var tasks = serverNames.Select(server => new LegacyTaskParam<GetMmsInfoResult>
            {
                Server = server,
                Action = s => s.GetMmsInfo()
            }).ToList();
            var result = RequestManager.Service.Execute(tasks);

            var list = new List<CommonServerSettings>();
            for (var i = 0; i < result.Count; i++)
            {
                // The entry is added before the fields are copied, so list and result stay
                // index-aligned.
                var setting = new CommonServerSettings
                {
                    ServerName = result[i].Server,
                    Error = MmsRequestError.Ok
                };
                list.Add(setting);

                var r = result[i].Value;

                // AdminTitle is a comma-separated list of resource keys; each key is localized and
                // the parts joined with spaces. For "A,,B" the empty entry is dropped, giving
                // "textA textB " before the trailing space is trimmed.
                var title = new StringBuilder();
                foreach (var elem in r.AdminTitle.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    title.Append(Res.GetSafeString(Res.Strings, elem, cultureInfo) + " ");
                }
                setting.AdminTitle                     = title.ToString().TrimEnd();
                setting.Capabilities                   = (Capabilities)r.Capabilities;
                setting.QueryPageSize                  = r.QueryPageSize;
                setting.AdminUpdateVersion             = r.AdminUpdateVersion;
                setting.IsSingleEngine                 = r.SingleEngineVersion;
                setting.CheckFeatureLanguageCode       = r.CheckFeatureLanguageCode;
                setting.IsMmsUpdateAvailable           = r.MmsSoftwareUpdateAvailable;
                setting.IsSecondaryMms                 = r.IsSecondaryMMS;
                setting.LanguageCode                   = r.LanguageCode;
                setting.IsHomeServer                   = r.IsHomeServer;
                setting.MmsVersion                     = r.MmsVersion;
                setting.UpdateMmsVersion               = r.UpdateMmsVersion;
                setting.CryptedUrlFriendlyUpdateLogin  = r.CryptedUrlFriendlyUpdateLogin;
                setting.DisplayLicenseLimit            = r.DisplayLicenseLimit;
                setting.DevStage                       = r.DevStage;
                setting.InstalledLanguages             = r.InstalledLanguages;
                setting.HasSubnetAutoUpdateDisabled    = r.HasSubnetAutoUpdateDisabled;
                setting.HasLoginHostedManagedServiceFlag = r.HasLoginHostedManagedServiceFlag;
                setting.ShowLastActiveUser             = r.ShowLastActiveUser;
                setting.MainMmsGuid                    = r.MainMmsGuid;
                setting.MmsNetworkAddresses            = r.MmsNetworkAddresses;
                setting.IsAzureEnvironment             = r.IsAzureEnvironment;
                setting.CurrentMmsGuid                 = r.CurrentMmsGuid;

                // Statistics are optional; without them ActiveClients and ActiveMobileClients keep
                // their defaults.
                if (r.MmsStatistics != null)
                {
                    setting.ActiveClients = r.MmsStatistics.ActiveClients;
                    setting.ActiveMobileClients = r.MmsStatistics.ActiveMobileClients;
                }
            }

            // Only servers marked Ok take part in the follow-up queries below.
            var servernames    = list.Where(s => s.Error == MmsRequestError.Ok).Select(s => s.ServerName).ToList();
            IDictionary<string, int> childCount = null;
            // The computer-group count is fetched only when at least one server is a home server,
            // since only home servers use it.
            if (list.Find(item => item.IsHomeServer) != null)
            {
                childCount = GetClientCount(servernames, NodeType.ComputerGroup);
            }
            // GetValidLicense and GetAllowLicUpload build their maps with ToDictionary, so a
            // server name passed twice makes them throw.
            var licenseInfos = RequestManager.ServerRequests.GetValidLicense(servernames);
            var exchangeServer = GetClientCount(servernames, NodeType.Server);
            var allowLicFiles = RequestManager.ServerRequests.GetAllowLicUpload(servernames);
            foreach (var setting in list.Where(setting => setting.Error == MmsRequestError.Ok))
            {
                int count;
                bool isAllowed;

                // For a home server, the license counts as valid while it has fewer than 6
                // computer groups: a count of 5 gives true, 6 gives false, and a server missing
                // from the counts is treated as valid.
                if (childCount != null && setting.IsHomeServer)
                {
                    setting.IsValidLicense = childCount.TryGetValue(setting.ServerName, out count) ? (count < 6) : true;
                    setting.IsAllowLicUpload = !allowLicFiles.TryGetValue(setting.ServerName, out isAllowed) || isAllowed;
                }
                else
                {
                    // Outside that case, a server absent from the answer defaults to valid and to
                    // upload allowed; only an explicit false turns either off.
                    setting.IsValidLicense = !licenseInfos.TryGetValue(setting.ServerName, out isAllowed) || isAllowed;
                    setting.IsAllowLicUpload = !allowLicFiles.TryGetValue(setting.ServerName, out isAllowed) || isAllowed;
                }

                setting.AccessType = RequestManager.Service.GetAccess(setting.ServerName);

                // HasExchangeServer is set only when a count came back for the server; otherwise
                // it keeps its default.
                if (exchangeServer.TryGetValue(setting.ServerName, out count))
                {
                    setting.HasExchangeServer = (count > 0);
                }

                // Stores the page size just read, so later queries to this server can use it.
                RequestManager.SetPageSize(setting.ServerName, setting.QueryPageSize);
            }

            return list;
        }

        /// <summary>
        /// Lists one level of a backup archive on a server; files are included. Any listing state
        /// other than OK, or a null item list, yields an empty list rather than an error.
        /// </summary>
        public List<BackupArchiveEntryItem> BrowseBackupArchive(string serverName, int dbId, string node, string machineName)
        {
            var param = new BrowseBackupArchiveFilesParam
            {
                DbId         = dbId,
                Path         = node,
                IncludeFiles = true,
                MachineName  = machineName
            };

            var items = new List<BackupArchiveEntryItem>();
            var value = RequestManager.Service.Execute<IServerWcfController, BrowseBackupArchiveFilesResult>(serverName, s => s.BrowseBackupArchiveFiles(param), true, true).Value;
            if (value.State != (int)BackupArchiveEntriesListingState.OK || value.Items == null)
            {
                return items;
            }

            foreach (var entry in value.Items)
            {
                // Field 1 is the file name, field 0 the folder and field 2 the DB ID, read by
                // position from each entry.
                var p = entry.GetField<string>(1);
                // The entry named ROOT, in any casing, is left out of the listing.
                if (string.Equals(p, "ROOT", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                items.Add(new BackupArchiveEntryItem
                {
                    Folder   = entry.GetField<string>(0),
                    FileName = p,
                    DbId     = entry.GetField<int>(2),
                });
            }
            return items;
        }

        /// <summary>
        /// Collects the tenants of every given server into one list, each converted with the server
        /// name it came from.
        /// </summary>
        public List<TenantItem> GetTenants(List<string> serverNames)
        {
            var tasks = serverNames.Select(server => new TaskParam<ITenantWcfController, List<TenantContract>>
            {
                Server = server,
                Action = s => s.ReadTenants()
            }).ToList();

            return RequestManager.Service.Execute(tasks).SelectMany(r => r.Value.Select(row => TenantItem.Convert(row, r.Server))).ToList();
        }

        /// <summary>
        /// Collects mail groups from every given server, tagging each converted row with its
        /// server.
        /// </summary>
        public List<MailGroupItem> GetMailGroups(List<string> serverNames)
        {
            var tasks = serverNames.Select(server => new TaskParam<IServerWcfController, List<MailGroup>>
            {
                Server = server,
                Action = s => s.GetMailGroups()
            }).ToList();

            return RequestManager.Service.Execute(tasks).SelectMany(r => r.Value.Select(row => MailGroupItem.Convert(row, r.Server))).ToList();
        }

        /// <summary>
        /// Every listed server receives the full set of mail groups from param, converted anew for
        /// each server.
        /// </summary>
        public void AddMailGroups(AddMailGroupItemsParam param)
        {
            var tasks = param.ServerNames.Select(server => new TaskParam<IServerWcfController>
            {
                Server = server,
                Action = s => s.AddMailGroups(param.MailGroupItems.Select(mailgroup => mailgroup.Convert()).ToList())
            }).ToList();

            RequestManager.Service.Execute(tasks);
        }

        /// <summary>
        /// Each IDsParam entry deletes its IDs on its own server; the IDs each server returns are
        /// paired with that server's name in the result.
        /// </summary>
        public List<IDParam> DeleteMailGroups(IDsParam param)
        {
            var tasks = param.Select(p => new TaskParam<IServerWcfController, List<int>>
            {
                Server = p.ServerName,
                Action = s => s.DeleteMailGroups(p.IDs)
            }).ToList();

            return RequestManager.Service.Execute(tasks).SelectMany(r => r.Value.Select(id => new IDParam { ID = id, ServerName = r.Server })).ToList();
        }

        /// <summary>
        /// Each server is sent only the groups whose ServerName equals its name exactly, using
        /// case-sensitive string equality; a server with no matching groups is sent an empty list.
        /// </summary>
        public void SetMailGroups(List<MailGroupItem> list, List<string> serverNames)
        {
            var tasks = serverNames.Select(p => new TaskParam<IServerWcfController>
            {
                Server = p,
                Action = s => s.UpdateMailGroups(list.Where(m => m.ServerName == p).Select(group => group.Convert()).ToList())
            }).ToList();

            RequestManager.Service.Execute(tasks);
        }

        /// <summary>
        /// Merges the mail settings of all servers into one item: each converted result is folded
        /// into the running diff, starting from null. With no server names the loop never runs and
        /// the method returns null; the as cast also yields null if the merge returns another type.
        /// </summary>
        public MailServerSettingsItem GetMailOptions(List<string> serverNames)
        {
            var tasks = serverNames.Select(server => new TaskParam<IServerWcfController, MailServerSettings>
            {
                Server = server,
                Action = s => s.GetMailServerSettings()
            }).ToList();
            var result = RequestManager.Service.Execute(tasks);

            object diff = null;
            foreach (var entry in result)
            {
                diff = ObjectComparer.UpdateDiff(diff, MailServerSettingsItem.Convert(entry.Value), true);
            }
            return diff as MailServerSettingsItem;
        }

        /// <summary>
        /// One LicenseInfo per server result, converted with the server name.
        /// </summary>
        public List<LicenseInfo> GetLicenses(List<string> serverNames)
        {
            var tasks = serverNames.Select(server => new TaskParam<IServerWcfController, GetLicenseInfoResult>
            {
                Server = server,
                Action = s => s.GetLicenseInfo()
            }).ToList();
            return RequestManager.Service.Execute(tasks).Select(taskResult => LicenseInfo.Convert(taskResult.Value, taskResult.Server)).ToList();
        }

        public int GetUsedLicenses(string serverName)
        {
            return RequestManager.Service.Execute<IServerWcfController, int>(serverName, s => s.GetUsedLicenses(), true, true).Value;
        }

        /// <summary>
        /// Reads license data for a tenant from one server and converts the contract result into a
        /// LicenseResult.
        /// </summary>
        public LicenseResult GetLicenseInfoForTenant(string serverName)
        {
            return LicenseResult.Convert(RequestManager.Service.Execute<IServerWcfController, GetLicenseInfoForTenantResult>(serverName, s => s.GetLicenseInfoForTenant(), true, true).Value);
        }

        /// <summary>
        /// ID selects the entry whose default archive path is read from the server named in the
        /// same parameter.
        /// </summary>
        public string GetDefaultBackupArchivePath(IDParam param)
        {
            return RequestManager.Service.Execute<IServerWcfController, string>(param.ServerName, s => s.GetDefaultBackupArchivePath(param.ID), true, true).Value;
        }

        /// <summary>
        /// Each entry asks its server for overview items for the netgroup IDs it lists, and every
        /// row is tagged with that server.
        /// </summary>
        public List<ServerItem> GetServerOverviewItems(IDsParam netgroupIDs)
        {
            var tasks = netgroupIDs.Select(idParam => new TaskParam<IServerWcfController, List<ServerOverviewItem>>
            {
                Server = idParam.ServerName,
                Action = s => s.GetServerOverviewItems(idParam.IDs)
            }).ToList();
            return RequestManager.Service.Execute(tasks).SelectMany(r => r.Value.Select(item => ServerItem.Convert(item, r.Server))).ToList();
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public string GetLocalIp(string serverName)
        {
            return RequestManager.Service.Execute<IServerWcfController, string>(serverName, s => s.GetLocalIP(), true, true).Value;
        }

        /// <summary>
        /// The contract type is named in full because the SyncSettings alias at the top of the file
        /// points at the database-layer type this method returns after conversion.
        /// </summary>
        public SyncSettings GetSyncSettings(IDParam idParam)
        {
            return SyncSettings.Convert(RequestManager.Service.Execute<IServerWcfController, Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Server.SyncSettings>(idParam.ServerName, s => s.GetSyncSettings(idParam.ID), true, true).Value);
        }

        /// <summary>
        /// Same merge pattern as GetMailOptions: cleanup settings of all servers folded into one
        /// item, or null when no results came back.
        /// </summary>
        public ServerSettingsCleanUpItem GetCleanUpSettings(IEnumerable<string> serverNames)
        {
            var tasks = serverNames.Select(server => new TaskParam<IServerWcfController, CleanUpSettings>
            {
                Server = server,
                Action = s => s.GetCleanUpSettings()
            }).ToList();
            var result = RequestManager.Service.Execute(tasks);

            object diff = null;
            foreach (var entry in result)
            {
                diff = ObjectComparer.UpdateDiff(diff, ServerSettingsCleanUpItem.Convert(entry.Value), true);
            }
            return diff as ServerSettingsCleanUpItem;
        }

        /// <summary>
        /// Same merge pattern for backup settings, returning null when nothing was merged.
        /// </summary>
        public ServerBackupSettingsItem GetBackupSettings(IEnumerable<string> serverNames)
        {
            var tasks = serverNames.Select(server => new TaskParam<IServerWcfController, BackupSettings>
            {
                Server = server,
                Action = s => s.GetBackupSettings()
            }).ToList();
            var result = RequestManager.Service.Execute(tasks);

            object diff = null;
            foreach (var entry in result)
            {
                diff = ObjectComparer.UpdateDiff(diff, ServerBackupSettingsItem.Convert(entry.Value), true);
            }
            return diff as ServerBackupSettingsItem;
        }

        /// <summary>
        /// Maps each server name to whether its license is valid; used by GetServerSettings for
        /// servers that are not judged by computer-group count.
        /// </summary>
        private IDictionary<string, bool> GetValidLicense(IEnumerable<string> serverNames)
        {
            var tasks = serverNames.Select(server => new TaskParam<IServerWcfController, bool>
            {
                Server    = server,
                Action    = s => s.GetIsLicenseValid()
            }).ToList();
            return RequestManager.Service.Execute(tasks).ToDictionary(key => key.Server, value => value.Value);
        }

        /// <summary>
        /// Maps each server name to whether license file upload is allowed there; GetServerSettings
        /// treats a missing entry as allowed.
        /// </summary>
        private IDictionary<string, bool> GetAllowLicUpload(IEnumerable<string> serverNames)
        {
            var tasks = serverNames.Select(server => new TaskParam<IServerWcfController, bool>
            {
                Server = server,
                Action = s => s.GetAllowLicUpload()
            }).ToList();
            return RequestManager.Service.Execute(tasks).ToDictionary(key => key.Server, value => value.Value);
        }

        /// <summary>
        /// Only the Password property of the result is returned.
        /// </summary>
        public string GetBackupPassword(string serverName)
        {
            return RequestManager.Service.Execute<IServerWcfController, GetBackupPasswordResult>(serverName, s => s.GetBackupPassword(), true, true).Value.Password;
        }

        /// <summary>
        /// The netgroup ID from idParam and the converted settings are wrapped into one parameter
        /// for the server named in idParam.
        /// </summary>
        public void SetSyncSettings(IDParam idParam, SyncSettings syncSettings)
        {
            RequestManager.Service.Execute<IServerWcfController>(idParam.ServerName, s => s.SetSyncSettings(new SyncSettingsParam { NetgroupId = idParam.ID, SyncSettings = syncSettings.Convert() }), true, true);
        }

        /// <summary>
        /// The same cleanup settings go to every listed server, converted once for each server.
        /// </summary>
        public void SetCleanUpSettings(List<string> serverNames, ServerSettingsCleanUpItem settings)
        {
            var tasks = serverNames.Select(p => new TaskParam<IServerWcfController>
            {
                Server = p,
                Action = s => s.SetCleanUpSettings(settings.Convert())
            }).ToList();

            RequestManager.Service.Execute(tasks);
        }

        /// <summary>
        /// The same backup settings go to every listed server, converted once for each server.
        /// </summary>
        public void SetBackupSettings(List<string> serverNames, ServerBackupSettingsItem settings)
        {
            var tasks = serverNames.Select(p => new TaskParam<IServerWcfController>
            {
                Server = p,
                Action = s => s.SetBackupSettings(settings.Convert())
            }).ToList();

            RequestManager.Service.Execute(tasks);
        }
    }
}
