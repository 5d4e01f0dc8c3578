/*
 * Turns client and group operations of the admin layer into INodeWcfController calls executed
 * through RequestManager.Service, and maps the contract objects that come back into infrastructure
 * models. Paged reads run in two rounds: first a count per server, then GetPaging splits the
 * requested page into an Offset and Limit per server, and a second round asks only the servers
 * whose Limit is not zero. Stored passwords pass through RequestManager.LegacyRequests.Convert,
 * with true on the way to a server and false on the way back. The class declares no fields, and
 * every method builds its own request objects.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Clientmessage;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Controllers;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AdServerDomainItem = Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.AdServerDomainItem;
using AssignAdGroupParam = Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.AssignAdGroupParam;
using ClientSearchItem = Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.ClientSearchItem;
using GetAdGroupsResult = Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.GetAdGroupsResult;
using GetClientMessagesParam = Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Clientmessage.GetClientMessagesParam;
using GetHardwareInventoryParam = Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.GetHardwareInventoryParam;
using GetSoftwareInventoryParam = Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.GetSoftwareInventoryParam;
using HardwareInventoryItem = Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.HardwareInventoryItem;
using MoveClientSettings = Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.MoveClientSettings;
using NetgroupItem = Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.NetgroupItem;
using NetgroupType = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup.NetgroupType;
using AddGroupParam = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node.AddGroupParam;
using MoveGroupParam = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node.MoveGroupParam;
using RemoteScanServerInfo = Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.RemoteScanServerInfo;
using SoftwareInventoryItem = Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.SoftwareInventoryItem;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Node
{
    using Server = Dalnolio.AntiVirus.Business.Admin.Server;

    /// <summary>
    /// Client and group operations sent through RequestManager.Service to the management servers.
    /// Single-server calls take a server name. Multi-server calls build one task per server entry,
    /// and each result carries its Server so rows can be tagged with where they came from.
    /// </summary>
    public sealed class NodeRequests : MmsRequestClient
    {
        /// <summary>
        /// The RequestManager goes to MmsRequestClient, and every method here reaches the servers
        /// through RequestManager.
        /// </summary>
        public NodeRequests(RequestManager requestManager) : base(requestManager)
        {
        }

        /// <summary>
        /// Asks one server and returns the list from the result's Value unchanged.
        /// </summary>
        public List<int> GetIdsOfUsedRssAndTheContainingGroups(string serverName) =>
            RequestManager.Service.Execute(serverName,
                (INodeWcfController s) => s.GetIdsOfUsedRssAndTheContainingGroups()).Value;

        public void DeleteNodes(IDsParam netgroupIds)
        {
            // IDsParam is enumerated as one entry per server, each with a ServerName and that
            // server's IDs, and each entry becomes one task.
            var param = new List<TaskParam<INodeWcfController>>();
            // Each lambda captures its own foreach variable (C# 5 and later), so when Execute runs
            // the actions later, each one still sends its own server's IDs. The same holds for the
            // other task loops in this class.
            foreach (var p in netgroupIds)
                param.Add(new TaskParam<INodeWcfController>
                {
                    Server = p.ServerName,
                    Action = s => s.DeleteNodes(p.IDs),
                });
            // All tasks go to Execute in one batch rather than one call per server.
            RequestManager.Service.Execute(param);
        }

        /// <summary>
        /// Sends AllowSubnetAutoUpdate for each server's IDs in one batched Execute; nothing from
        /// the results is read.
        /// </summary>
        public void AllowSubnetAutoUpdate(IDsParam param)
        {
            // ToList builds the task list once before Execute, so the Select does not run again if
            // the list is enumerated more than once.
            var tasks = param.Select(p => new TaskParam<INodeWcfController>
            {
                Server = p.ServerName,
                Action = s => s.AllowSubnetAutoUpdate(p.IDs),
            }).ToList();
            RequestManager.Service.Execute(tasks);
        }
        public bool CanBeMovedToOtherTenant(IDsParam param)
        {
            // Each server answers for its own IDs only, and the results are then combined with
            // All, so a single false answer makes the whole method return false.
            var tasks = param.Select(p => new TaskParam<INodeWcfController, bool>
            {
                Server = p.ServerName,
                Action = s => s.CanBeMovedToOtherTenant(p.IDs),
            }).ToList();
            // All returns true for empty input, so an empty IDsParam sends no calls and reports
            // that the move is possible.
            return RequestManager.Service.Execute(tasks).All(r => r.Value);
        }

        public FileFolderResult GetClientFileFolder(FileFolderQueryItem param)
        {
            var type = BrowseClientFileType.DIR_AND_FILES;
            // Any QueryMode other than File or Folder browses both directories and files.
            switch (param.QueryMode)
            {
                case QueryType.File:
                    type = BrowseClientFileType.FILES;
                    break;
                case QueryType.Folder:
                    type = BrowseClientFileType.DIR;
                    break;
            }
            // The request names the machine, the path to browse and the browse type as an int, and
            // it goes to the server that manages the machine.
            var p = new BrowseClientFilesParam
            {
                MachineName = param.MachineName.Name,
                Path = param.Path,
                Type = (int)type
            };
            // files stays empty unless the rows are read below, and the result is sorted in every
            // case, even when the list is empty.
            var files = new List<FileFolderResultItem>();
            // The call returns a state and an error code together with the rows, and both are
            // checked below before any row is read.
            var r = RequestManager.Service.Execute(param.MachineName.ServerName,
                (INodeWcfController s) => s.BrowseClientFiles(p));
            // A finished browse that reports an error returns an empty list that carries the error
            // code.
            if (r.Value.State == (int)TabClientBrowsefilestate.FINISHED && r.Value.Error != BrowseClientResultError.NO_ERROR)
            {
                // FileFolderItems is an empty list rather than null, so callers can enumerate it
                // without a null check and read the cause from Error.
                return new FileFolderResult
                {
                    FileFolderItems = new List<FileFolderResultItem>(),
                    Error = r.Value.Error
                };
            }
            // Rows are read only when the state is not FINISHED and Items is not null; in every
            // other case the list stays empty.
            if (r.Value.State != (int)TabClientBrowsefilestate.FINISHED
                && r.Value.Items != null)
            {
                foreach (var item in r.Value.Items)
                {
                    // Each row is positional: field 0 is the name, field 1 is the string "1" when
                    // there are sub folders and any other value otherwise, and field 2 is the type
                    // with File as the fallback.
                    files.Add(new FileFolderResultItem
                    {
                        Name = item.GetField<string>(0),
                        HasSubFolders = item.GetField<string>(1) == "1",
                        Type = item.GetField(2, FileFolderType.File)
                    });
                }
            }
            // Directories and all drive types rank first, files second and any other type last,
            // and Name orders items within each rank; a folder "Docs" and a file "a.txt" come out
            // as Docs, then a.txt, because the rank decides before the name.
            return new FileFolderResult
            {
                FileFolderItems = files.OrderBy(s =>
                {
                    switch (s.Type)
                    {
                        case FileFolderType.Directory:
                        case FileFolderType.HarddiskDrive:
                        case FileFolderType.FloppyDrive:
                        case FileFolderType.CdromDrive:
                        case FileFolderType.USBDrive:
                            return 1;
                        case FileFolderType.File:
                            return 2;
                        default:
                            return 3;
                    }
                }).ThenBy(s => s.Name).ToList()
            };
        }

        /// <summary>
        /// Asks one client, through its server, for the details of one file and returns them, an
        /// error result or null.
        /// </summary>
        public FileInfoResult GetFileInfo(FileInfoQuery param)
        {
            // Only the machine name and path are sent, and the request goes to the server that
            // manages the machine.
            var p = new BrowseClientFileInfoParam
            {
                MachineName = param.MachineName.Name,
                Path = param.Path
            };
            var r = RequestManager.Service.Execute(param.MachineName.ServerName,
                (INodeWcfController s) => s.BrowseClientFileInfo(p));
            // A finished request with an error returns a result that has only Error set.
            if (r.Value.State == (int)TabClientBrowsefileinfostate.FINISHED && r.Value.Error != BrowseClientResultError.NO_ERROR)
            {
                // FileInfo stays null in this error result, so callers tell the error case apart
                // by Error and FileInfo.
                return new FileInfoResult
                {
                    Error = r.Value.Error
                };
            }
            // Returns null when no item arrived, when the state is FINISHED without an error, or
            // when the row has too few fields. Callers must handle a null result.
            if (r.Value.Item != null
                && r.Value.State != (int)TabClientBrowsefileinfostate.FINISHED)
            {
                var item = r.Value.Item;
                if (item.Length > 5)
                {
                    return new FileInfoResult
                    {
                        FileInfo = new FileInfoItem
                        {
                            Name = item.GetField<string>(1),
                            MD5 = item.GetField<string>(2),
                            ProductName = item.GetField<string>(3),
                            Copyright = item.GetField<string>(4),
                            FileVersion = item.GetField<string>(5),
                            FileVendor = item.GetField<string>(6),
                        },
                    };
                }
            }
            // Reached in every case that the two checks above do not return from.
            return null;
        }
        /// <summary>
        /// Servers are called one after another, not as one batched Execute.
        /// </summary>
        public void SyncSubnetServer(NamesParam names)
        {
            // Each entry gives one server and the names to sync there, and Names is copied into a
            // new list for the call.
            foreach (var item in names)
                RequestManager.Service.Execute(item.ServerName,
                    (INodeWcfController s) => s.SyncSubnetServer(item.Names.ToList()));
        }
        public DeviceInfoResult GetDeviceInfo(DeviceInfoQuery param)
        {
            // Unlike the browse calls, the machine name and the server name come as separate
            // members of the query, and the bus and device types are sent as ints.
            var p = new BrowseClientDeviceInfoParam
            {
                MachineName = param.MachineName,
                BusType = (int)param.BusType,
                DeviceType = (int)param.DeviceType
            };
            var infos = new List<DeviceInfoItem>();
            var r = RequestManager.Service.Execute(param.ServerName,
                (INodeWcfController s) => s.BrowseClientDeviceInfo(p));
            // A finished request with an error returns an empty Items list together with the
            // error.
            if (r.Value.State == (int)TabClientDevicesstate.FINISHED && r.Value.Error != BrowseClientResultError.NO_ERROR)
            {
                // Items is an empty list, not null, when the device query failed.
                return new DeviceInfoResult
                {
                    Error = r.Value.Error,
                    Items = new List<DeviceInfoItem>()
                };
            }
            // Field order: bus type, device type, valid flags, friendly name, drive, volume ID,
            // volume name, hardware ID. Unknown bus and device types fall back to Unknown.
            foreach (var item in r.Value.Items)
            {
                // Fields 2 and 5 are read as uint, and the others as strings or enum values.
                infos.Add(new DeviceInfoItem
                {
                    BusType = item.GetField(0, Server.Infrastructure.Models.TabDevice.BusType.Unknown),
                    DeviceType = item.GetField(1, Server.Infrastructure.Models.TabDevice.Type.Unknown),
                    ValidFlags = item.GetField<uint>(2),
                    FriendlyName = item.GetField<string>(3),
                    Drive = item.GetField<string>(4),
                    VolumeID = item.GetField<uint>(5),
                    VolumeName = item.GetField<string>(6),
                    HardwareID = item.GetField<string>(7)
                });
            }
            // Rows keep the order in which the server sent them; no sorting is applied here,
            // unlike the folder browse.
            return new DeviceInfoResult
            {
                Items = infos
            };
        }

        /// <summary>
        /// The password goes through Convert with true before it is sent as EncodedPassword, and
        /// ServerDomainId names which AD server domain entry is updated.
        /// </summary>
        public void UpdateAdDomain(AdLoginItem login) =>
            RequestManager.Service.Execute(login.ServerName, (INodeWcfController s) =>
            s.UpdateADDomain(new UpdateADDomainParam
            {
                EncodedPassword = RequestManager.LegacyRequests.Convert(login.Password, true),
                ServerDomainId = login.ID,
                Domain = login.Domain,
                UserName = login.UserName,
                Server = login.ADServerName
            }));
        public AdCheckServerDomainResultEnum AdCheckServerDomain(AdLoginItem credentials)
        {
            // The credentials are sent with Password exactly as given, without
            // LegacyRequests.Convert, as AddADDomain also does.
            var adDomainParam = new AdDomainParam
            {
                Server = credentials.ADServerName,
                Domain = credentials.Domain,
                UserName = credentials.UserName,
                Password = credentials.Password
            };
            // The server's AdCheckResult is an int that is cast straight to
            // AdCheckServerDomainResultEnum.
            return (AdCheckServerDomainResultEnum)RequestManager.Service.
                Execute(credentials.ServerName, (INodeWcfController s) => s.AdCheckServerDomain(adDomainParam)).Value.AdCheckResult;
        }

        public AssignAdGroupState AssignGroup(AssignAdGroupParam param)
        {
            // The local AssignAdGroupParam is mapped onto the contract type of the same name:
            // AdServer becomes Server, AdDomain becomes Domain, and RemoteUsername and
            // RemotePassword become UserName and Password, with the password sent as given.
            var r = RequestManager.Service.Execute(param.ServerName, (INodeWcfController s) =>
            s.AssignAdGroup(new Server.Infrastructure.Contracts.Node.AssignAdGroupParam
            {
                Server = param.AdServer,
                Domain = param.AdDomain,
                AdGuid = param.AdGuid,
                AutoClientSetup = param.AutoClientSetup,
                NetgroupId = param.NetgroupId,
                LanguageCode = param.LanguageCode,
                UserName = param.RemoteUsername,
                Password = param.RemotePassword,
            }));
            // Any AdState other than SCHEDULED or ASSIGNED is reported as Error.
            if (r.Value.AdState == (int)TabNetgroupadstate.SCHEDULED)
                return AssignAdGroupState.Scheduled;
            if (r.Value.AdState == (int)TabNetgroupadstate.ASSIGNED)
                return AssignAdGroupState.Assinged;
            return AssignAdGroupState.Error;
        }
        public AdLoginItem GetAdServerDomain(IDParam id)
        {
            // Reads one AD server domain entry by ID; the stored password comes back through
            // Convert with false, the reverse direction of UpdateAdDomain, and ServerName is
            // copied from the request.
            var r = RequestManager.Service.Execute(id.ServerName,
                (INodeWcfController s) => s.GetAdServerDomain(id.ID));
            return new AdLoginItem
            {
                ServerName = id.ServerName,
                ID = r.Value.AdServerDomainId,
                ADServerName = r.Value.ADServerName,
                Domain = r.Value.Domain,
                UserName = r.Value.UserName,
                Password = RequestManager.LegacyRequests.Convert(r.Value.Password, false),
            };
        }

        /// <summary>
        /// Reads one page of software inventory across several servers: a count per server,
        /// GetPaging to split the page, then page calls only where a server has rows, with
        /// TotalCount taken from GetPaging.
        /// </summary>
        public PagedDataResult<SoftwareInventoryItem> GetSoftwareInventory(GetSoftwareInventoryParam param)
        {
            // PayLoad starts as an empty list and is replaced by the page rows at the end, so
            // callers get a list even when no server is asked for a page.
            var r = new PagedDataResult<SoftwareInventoryItem> { PayLoad = new List<SoftwareInventoryItem>() };
            var tasks = new List<TaskParam<INodeWcfController, int>>();
            foreach (var id in param.NetgroupIDs)
            {
                // The count round sends the same Filter as the page round below, so the totals
                // that GetPaging splits match the rows the page calls return.
                var task = new TaskParam<INodeWcfController, int>
                {
                    Server = id.ServerName,
                    Action = s => s.GetSoftwareInventoryCount(new GetSoftwareInventoryCountParam
                    {
                        NetgroupIds = id.IDs,
                        Filter = (int)param.Filter
                    })
                };
                tasks.Add(task);
            }
            var groups = RequestManager.Service.Execute(tasks);
            // The count tasks are not used again after this point.
            tasks.Clear();
            // ToDictionary keys on server name, so NetgroupIDs must name each server at most once;
            // a repeated server throws ArgumentException. GetPaging turns these per-server counts
            // into an Offset and Limit for each server and returns the total across all servers.
            var serversCounts = groups.ToDictionary(t => t.Server, t => t.Value);
            r.TotalCount = GetPaging(serversCounts,
                param.PageIndex, param.PageSize, out var paging);
            var pageTasks = new List<TaskParam<INodeWcfController, List<Server.Infrastructure.Contracts.Node.SoftwareInventoryItem>>>();
            // The second loop walks NetgroupIDs again, so each server's page task uses the same
            // IDs as its count task.
            foreach (var id in param.NetgroupIDs)
            {
                // A server that is missing from paging, or that got Limit 0, has no rows on the
                // requested page and is not called a second time.
                if (paging.ContainsKey(id.ServerName) && paging[id.ServerName].Limit != 0)
                {
                    var task = new TaskParam<INodeWcfController, List<Server.Infrastructure.Contracts.Node.SoftwareInventoryItem>>
                    {
                        Server = id.ServerName,
                        Action = s => s.GetSoftwareInventory(new Server.Infrastructure.Contracts.Node.GetSoftwareInventoryParam
                        {
                            NetgroupIds = id.IDs,
                            Offset = paging[id.ServerName].Offset,
                            Filter = (int)param.Filter,
                            Limit = paging[id.ServerName].Limit
                        })
                    };
                    pageTasks.Add(task);
                }
            }
            var pageResults = RequestManager.Service.Execute(pageTasks);
            // Server results are concatenated in the order Execute returns them, with no sort
            // across servers. ServerName records the origin of each row.
            r.PayLoad = pageResults.SelectMany(result => result.Value.Select(row => new SoftwareInventoryItem
            {
                ID = row.Id,
                MachineName = row.MachineName,
                DateTime = row.DateTime,
                ProgramName = row.ProgramName,
                InstallDate = row.InstallDate,
                IsUpdate = row.IsUpdate,
                ParentID = row.ParentId,
                Publisher = row.Publisher,
                UninstallString = row.UninstallString,
                UserSid = row.UserSid,
                Installed = row.Installed,
                Version = row.Version,
                ServerName = result.Server,
                HasDetails = row.HasDetails,
                TenantId = row.TenantId
            })).ToList();
            return r;
        }

        public void AddClientMessage(ClientMessageParam param, IDsParam netgroupIDs)
        {
            // Every server gets the same message text, type and user name; only the netgroup IDs
            // differ per task.
            var tasks = new List<TaskParam<INodeWcfController>>();
            foreach (var recipient in netgroupIDs)
            {
                var task = new TaskParam<INodeWcfController>
                {
                    Server = recipient.ServerName,
                    Action = s => s.AddClientMessage(new Server.Infrastructure.Contracts.Node.AddClientMessageParam
                    {
                        NetgroupIds = recipient.IDs,
                        Message = param.Message,
                        Type = (int)param.Type,
                        Username = param.Username
                    })
                };
                tasks.Add(task);
            }
            RequestManager.Service.Execute(tasks);
        }
        public void DeleteMessages(IDsParam messageIds)
        {
            // The message IDs are grouped per server, and each server deletes only its own IDs.
            var tasks = messageIds.Select(n => new TaskParam<INodeWcfController>
            {
                Server = n.ServerName,
                Action = s => s.DeleteMessages(n.IDs)
            }).ToList();
            RequestManager.Service.Execute(tasks);
        }

        /// <summary>
        /// Reads one page of client messages across servers with the same two-round scheme as
        /// GetSoftwareInventory.
        /// </summary>
        public GetClientMessagesResult GetClientMessageItems(GetClientMessagesParam param)
        {
            var r = new GetClientMessagesResult { Items = new List<ClientMessageItem>() };
            // The read and unread filters go into both the count round and the page round, so the
            // totals that GetPaging splits match the rows each server then returns.
            var countTasks = param.NetgroupIds.Select(n =>
            {
                return new TaskParam<INodeWcfController, int>
                {
                    Server = n.ServerName,
                    Action = s => s.GetClientMessagesCount(new Server.Infrastructure.Contracts.Node.GetClientMessagesParam
                    {
                        NetgroupIds = n.IDs,
                        ShowOnlyReadMessages = param.ShowOnlyReadMessages,
                        ShowOnlyUnreadMessages = param.ShowOnlyUnreadMessages
                    })
                };
            }).ToList();
            // Same count-then-page scheme as the software inventory. A repeated server name in
            // NetgroupIds throws here, because the dictionary is keyed by server.
            var serversCounts = RequestManager.Service.Execute(countTasks).ToDictionary(t => t.Server, t => t.Value);
            r.TotalCount = GetPaging(serversCounts,
                param.PageIndex, param.PageSize, out var paging);
            var pageTasks = new List<TaskParam<INodeWcfController, List<Server.Infrastructure.Contracts.Node.ClientMessage>>>();
            foreach (var n in param.NetgroupIds)
            {
                // Servers with no rows on this page are skipped.
                if (paging.ContainsKey(n.ServerName)
                    && paging[n.ServerName].Limit != 0)
                {
                    // Offset and Limit are looked up inside the lambda, so they are read from
                    // paging when Execute runs the task; paging is not changed after GetPaging
                    // fills it.
                    var task = new TaskParam<INodeWcfController, List<Server.Infrastructure.Contracts.Node.ClientMessage>>
                    {
                        Server = n.ServerName,
                        Action = s => s.GetClientMessages(new Server.Infrastructure.Contracts.Node.GetClientMessagesParam
                        {
                            NetgroupIds = n.IDs,
                            Offset = paging[n.ServerName].Offset,
                            Limit = paging[n.ServerName].Limit,
                            ShowOnlyReadMessages = param.ShowOnlyReadMessages,
                            ShowOnlyUnreadMessages = param.ShowOnlyUnreadMessages
                        })
                    };
                    pageTasks.Add(task);
                }
            }
            // Messages are appended in the order Execute returns the server results, each tagged
            // with its server, and the int Type is cast to MessageType.
            foreach (var group in RequestManager.Service.Execute(pageTasks))
            {
                foreach (var message in group.Value)
                {
                    r.Items.Add(new ClientMessageItem
                        {
                            ServerName = group.Server,
                            ID = message.Id,
                            MachineName = message.MachineName,
                            Comment = message.Comment,
                            UserName = message.UserName,
                            ReportID = message.ReportId,
                            Message = message.Message,
                            IsMessageRead = message.IsMessageRead,
                            MessageDate = message.MessageDate,
                            Type = (Server.Infrastructure.Models.TabClientmessage.MessageType)message.Type,
                            TenantId = message.TenantId,
                        }
                    );
                }
            }
            return r;
        }
        public GetAdGroupsResult GetAdGroupItems(string serverName,
            int serverDomainId)
        {
            var result = new GetAdGroupsResult
            {
                AdGroupItems = new List<AdGroupItem>()
            };
            // This method calls GetAdGroupsWithForcedSync for a single server domain, while
            // GetAdGroupItemsFromAllServerDomains calls GetAdGroups for several domains at once.
            var response = RequestManager.Service.Execute(serverName,
                (INodeWcfController s) => s.GetAdGroupsWithForcedSync(serverDomainId));

            foreach (var item in response.Value.AdGroupItems)
            {
                // Only Guid, ParentGuid, Name and Used are copied from each group.
                var adGroupItem = new AdGroupItem
                {
                    Guid = item.Guid,
                    ParentGuid = item.ParentGuid,
                    Name = item.Name,
                    Used = item.Used,
                };
                result.AdGroupItems.Add(adGroupItem);
                // LastSyncTimestamp is set only inside the loop, so a response with no groups
                // leaves it at its default value.
                result.LastSyncTimestamp = response.Value.LastSyncTimestamp;
            }
            return result;
        }

        public Dictionary<int, GetAdGroupsResult> GetAdGroupItemsFromAllServerDomains(string serverName,
            int[] serverDomainIds)
        {
            // All requested server domain IDs go to the one server in a single call.
            var response = RequestManager.Service.Execute(serverName,
                (INodeWcfController s) => s.GetAdGroups(serverDomainIds));

            // result.Add throws ArgumentException if the reply holds the same key twice.
            var result = new Dictionary<int, GetAdGroupsResult>();
            foreach (var domainResponse in response.Value)
            {
                // Each domain gets its own result object with its own list, so a domain without
                // groups still maps to an empty list.
                var domain = new GetAdGroupsResult();
                domain.AdGroupItems = new List<AdGroupItem>();
                foreach (var item in domainResponse.Value.AdGroupItems)
                {
                    var adGroupItem = new AdGroupItem
                    {
                        Guid = item.Guid,
                        ParentGuid = item.ParentGuid,
                        Name = item.Name,
                        Used = item.Used,
                    };
                    domain.AdGroupItems.Add(adGroupItem);
                    // As above, a domain with no groups keeps the default LastSyncTimestamp.
                    domain.LastSyncTimestamp = domainResponse.Value.LastSyncTimestamp;
                }
                // Each entry is keyed by the server-domain key from the response.
                result.Add(domainResponse.Key, domain);
            }
            return result;
        }
        /// <summary>
        /// Pages hardware inventory across servers without a count round.
        /// </summary>
        public PagedDataResult<HardwareInventoryItem> GetHardwareInventory(
            NetgroupIDSettingsContainer<GetHardwareInventoryParam> param)
        {
            // For hardware inventory the per-server total is the number of requested netgroup IDs;
            // the servers are not asked for a count. Dictionary.Add throws if the same server
            // appears twice.
            var netgroupIdServerNamelist = new Dictionary<string, int>();
            // Each server's total is the count of its IDs; with 3 IDs on server A and 2 on server
            // B, GetPaging receives A=3 and B=2.
            foreach (var container in param.NetgroupIDs)
                netgroupIdServerNamelist.Add(container.ServerName, container.IDs.Count);

            var r = new PagedDataResult<HardwareInventoryItem>
            {
                PayLoad = new List<HardwareInventoryItem>()
            };
            // TotalCount is therefore the number of requested netgroup IDs across all servers, not
            // a count reported by the servers.
            r.TotalCount = GetPaging(netgroupIdServerNamelist,
                param.Param.PageIndex, param.Param.PageSize, out var paging);
            var pageTasks = new List<TaskParam<INodeWcfController, List<Server.Infrastructure.Contracts.Node.HardwareInventoryItem>>>();
            foreach (var id in param.NetgroupIDs)
            {
                if (paging.ContainsKey(id.ServerName) && paging[id.ServerName].Limit != 0)
                {
                    // The Offset and Limit from paging are sent as PageIndex and PageSize of the
                    // hardware request.
                    var task = new TaskParam<INodeWcfController, List<Server.Infrastructure.Contracts.Node.HardwareInventoryItem>>
                    {
                        Server = id.ServerName,
                        Action = s => s.GetHardwareInventory(new Server.Infrastructure.Contracts.Node.GetHardwareInventoryParam
                        {
                            NetgroupIds = id.IDs,
                            PageIndex = paging[id.ServerName].Offset,
                            PageSize = paging[id.ServerName].Limit,
                        })
                    };
                    pageTasks.Add(task);
                }
            }
            // Rows are appended in Execute order, and each is tagged with its server.
            foreach (var hardwareGroup in RequestManager.Service.Execute(pageTasks))
            {
                foreach (var row in hardwareGroup.Value)
                {
                    // Disk free statistics are turned into ItemPair values of DateTime and int,
                    // and the tenant is converted together with the server the row came from.
                    r.PayLoad.Add(new HardwareInventoryItem
                    {
                        ServerName = hardwareGroup.Server,
                        AllDisksFree = row.AllDisksFree,
                        MachineName = row.MachineName,
                        Comment = row.Comment,
                        AllDisksFreeMBStats = row.AllDisksFreeMBStats.Select(entry =>
                            new ItemPair<DateTime, int>(entry.DateTime, entry.Value)).ToList(),
                        SysDiskFreeMBStats = row.SysDiskFreeMBStats.Select(entry =>
                            new ItemPair<DateTime, int>(entry.DateTime, entry.Value)).ToList(),
                        BiosRelease = row.BiosRelease,
                        BiosReleaseDate = row.BiosReleaseDate,
                        BiosVendor = row.BiosVendor,
                        BiosVersion = row.BiosVersion,
                        BoardManufacturer = row.BoardManufacturer,
                        BoardProduct = row.BoardProduct,
                        BoardVersion = row.BoardVersion,
                        CpuIdentifier = row.CpuIdentifier,
                        CpuName = row.CpuName,
                        CpuSpeedMhz = row.CpuSpeedMhz,
                        CpuVendor = row.CpuVendor,
                        Memory = row.Memory,
                        SysDiskFree = row.SysDiskFree,
                        SystemFamily = row.SystemFamily,
                        SystemManufacturer = row.SystemManufacturer,
                        SystemProductName = row.SystemProductName,
                        SystemVersion = row.SystemVersion,
                        NetgroupId = row.NetgroupId,
                        Tenant = TenantItem.Convert(row.Tenant, hardwareGroup.Server)
                    });
                }
            }
            return r;
        }

        public NetgroupItem GetNetgroupItem(IDParam param)
        {
            // Reads one node from one server, and ServerName on the result comes from the reply's
            // Server.
            var r = RequestManager.Service.Execute(param.ServerName, (INodeWcfController s) => s.GetNode(param.ID));
            var result = new NetgroupItem
            {
                ServerName = r.Server,
                ID = r.Value.Id,
                MachineName = r.Value.Name,
                Comment = r.Value.Comment,
                SubnetMms = r.Value.SubnetServer,
                IsADClient = r.Value.IsInActiveDirectory
            };

            // The version numbers are kept in locals because the Windows branch below reuses two
            // of them for the service pack.
            var platformId = r.Value.PlatformId;
            var majorVersion = r.Value.OSVMajor;
            var minorVersion = r.Value.OSVMinor;

            // OsHelper derives the OS type from platform, version, product type, suite mask and
            // build number, for every platform.
            result.OsType = Infrastructure.Helper.OsHelper.GetOsVersion(
                platformId,
                majorVersion,
                minorVersion,
                r.Value.OSProductType,
                r.Value.OSSuiteMask,
                r.Value.OsBuildNumber);

            // A null OSFlags leaves OsArchitecture unset; the value 1 gives AMD64, and any other
            // value gives x86.
            if (r.Value.OSFlags.HasValue)
                result.OsArchitecture = r.Value.OSFlags.Value == 1
                    ? (OsArchitecture?)Infrastructure.OsArchitecture.AMD64
                    : Infrastructure.OsArchitecture.x86;

            if (!Infrastructure.Helper.OsHelper.IsWindowsPlatform(platformId))
            {
                // Outside Windows, the reported SystemVersion is used as it is, and no service
                // pack or feature version is set.
                result.OsVersion = r.Value.SystemVersion;
            }
            else
            {
                // Windows builds the version from the numbers, so major 10 and minor 0 give
                // "10.0".
                result.OsVersion = majorVersion + "." + minorVersion;

                var servicePack = r.Value.ServicePackInfo;
                if (!string.IsNullOrEmpty(servicePack))
                {
                    // A non-empty service pack text from the client is used directly, and the
                    // numeric service pack fields are not read.
                    result.OsServicePack = servicePack;
                }
                else
                {
                    // OsVersion has already been built from majorVersion and minorVersion, so the
                    // two variables can now be reused for the service pack numbers. If this
                    // reassignment moved above the OsVersion line, the service pack numbers would
                    // end up in OsVersion.
                    majorVersion = r.Value.ServicePackMajorVersion;
                    minorVersion = r.Value.ServicePackMinorVersion;

                    if (majorVersion > 0 || minorVersion > 0)
                    {
                        // The minor part is shown only when it is above zero. Major 2 and minor 0
                        // give "{ServicePack} 2", and major 1 and minor 1 give "{ServicePack}
                        // 1.1". When both are zero the previous check leaves OsServicePack unset.
                        result.OsServicePack = "{ServicePack} " + majorVersion + (minorVersion > 0 ? "." + minorVersion : string.Empty);
                    }
                }

                // FoundMatchingFeatureVersion is copied only when a non-blank feature version is
                // present.
                if (!string.IsNullOrWhiteSpace(r.Value.OsFeatureVersion))
                {
                    result.OsFeatureVersion = r.Value.OsFeatureVersion;
                    result.FoundMatchingFeatureVersion = r.Value.FoundMatchingFeatureVersion;
                }
            }
            return result;
        }

        public NetgroupAdItem GetActiveDirectorySettings(IDParam netgroupId)
        {
            var r = RequestManager.Service.Execute(netgroupId.ServerName, (INodeWcfController s) => s.GetActiveDirectorySettings(netgroupId.ID));
            // ID is the IDParam passed in, so it keeps the server name, and the remote password is
            // read back through Convert with false.
            return new NetgroupAdItem
            {
                Guid = r.Value.Guid,
                ID = netgroupId,
                AdDomain = r.Value.AdDomain,
                AdServer = r.Value.AdServer,
                AutoClientSetup = r.Value.AutoClientSetup,
                InstallLanguageCode = r.Value.InstallLanguageCode,
                AdAssignmentRootGroupName = r.Value.AdAssignmentRootGroupName,
                RemoteUsername = r.Value.RemoteUsername,
                RemotePassword = RequestManager.LegacyRequests.Convert(r.Value.RemotePassword, false)
            };
        }

        public List<AdServerDomainItem> GetAdServerDomain(string serverName)
        {
            var r = RequestManager.Service.Execute(serverName, (INodeWcfController s) => s.GetAdServerDomains());
            var result = new List<AdServerDomainItem>();
            // Each entry is copied field by field; unlike most lists here, no ServerName is set on
            // the items.
            foreach (var item in r.Value)
                result.Add(new AdServerDomainItem
                {
                    ID = item.Id,
                    ADServerName = item.ADServerName,
                    Domain = item.Domain,
                    AdError = item.AdError,
                    Deleteable = item.Deleteable,
                    Editable = item.Editable,
                    LastSyncTimestamp = item.LastSyncTimestamp
                });
            return result;
        }

        /// <summary>
        /// Builds one flat list of tree items from all named servers.
        /// </summary>
        public List<ClientTreeItem> GetNodes(Infrastructure.Netgroups.GetNodesParam param)
        {
            var tasks = new List<TaskParam<INodeWcfController, List<Server.Infrastructure.Contracts.Node.Node>>>();
            // Every server gets the same node types and Active Directory flag; NodeTypes may be
            // null, and the null-conditional call then sends null rather than an empty list.
            foreach (var item in param.ServerNames)
            {
                tasks.Add(new TaskParam<INodeWcfController, List<Server.Infrastructure.Contracts.Node.Node>>
                {
                    Server = item,
                    Action = s => s.GetNodes(new Server.Infrastructure.Contracts.Node.GetNodesParam
                    {
                        NodeTypes = (param.NodeTypes)?.Cast<int>().ToList(),
                        IncludeAD = param.IncludeActiveDirectory
                    })
                });
            }

            var items = new List<ClientTreeItem>();
            // Results are flattened in Execute order, and each node is tagged with its server.
            foreach (var results in RequestManager.Service.Execute(tasks))
            {
                foreach (var currentNode in results.Value)
                {
                    // IsNodeInActiveDirectory gets only the node list of the same server, so a
                    // parent is looked up among that server's nodes; the int NetgroupType and
                    // BatteryStatus are cast to the local enums.
                    var node = new ClientTreeItem
                    {
                        ID = currentNode.Id,
                        ServerName = results.Server,
                        Authorized = currentNode.Authorized,
                        Comment = currentNode.Comment,
                        IsInActiveDirectory = IsNodeInActiveDirectory(currentNode, results.Value),
                        LongID = currentNode.LongId,
                        Name = currentNode.Name,
                        ParentID = currentNode.ParentId,
                        SubnetMms = currentNode.SubnetServer,
                        TenantId = currentNode.TenantId,
                        HasBeastCapability = currentNode.HasBeastCapability,
                        Type = (NetgroupType)currentNode.NetgroupType,
                        BatteryStatus = (BatteryStatus)currentNode.BatteryStatus,
                        OsProductType = currentNode.OsProductType,
                        OsBuildNumber = currentNode.OsBuildNumber,
                        OsMajorVersion = currentNode.OsMajorVersion,
                        OsMinorVersion = currentNode.OsMinorVersion,
                        OsSuiteMask = currentNode.OsSuiteMask,
                        PlatformId = currentNode.PlatformId,
                    };
                    // RemoteScanServer is left null on the item when the node reports none.
                    if (currentNode.RemoteScanServer != null)
                    {
                        // A new RemoteScanServerInfo is built with only the address and port.
                        node.RemoteScanServer = new RemoteScanServerInfo
                        {
                            Address = currentNode.RemoteScanServer.Address,
                            Port = currentNode.RemoteScanServer.Port
                        };
                    }

                    items.Add(node);
                }
            }

            return items;
        }

        public void DeleteAdServerDomainItem(IDsParam param)
        {
            var tasks = new List<TaskParam<INodeWcfController>>();
            // One task per server, each deleting only the AD server domain IDs that belong to it.
            foreach (var p in param)
                tasks.Add(new TaskParam<INodeWcfController>
                {
                    Server = p.ServerName,
                    Action = s => s.DeleteAdServerDomain(p.IDs),
                });
            RequestManager.Service.Execute(tasks);
        }
        /// <summary>
        /// A permanent AD assignment always counts as in Active Directory. An assignment group
        /// counts only when its direct parent is a permanent assignment. A parent that is not in
        /// the list gives false.
        /// </summary>
        private bool IsNodeInActiveDirectory(Server.Infrastructure.Contracts.Node.Node currentNode, List<Server.Infrastructure.Contracts.Node.Node> nodes)
        {
            // result starts false, and only the two AD types can set it.
            var result = false;

            switch (currentNode.NetgroupType)
            {
                case Server.Infrastructure.Contracts.Node.NetgroupType.ADASSIGNMENTGROUP:
                    // Find scans the whole node list for each assignment group, so the cost grows
                    // with the number of nodes times the number of such groups.
                    var parentNode = nodes.Find(node => node.Id == currentNode.ParentId);
                    if (parentNode?.NetgroupType == Server.Infrastructure.Contracts.Node.NetgroupType.ADPERMANENTASSIGNMENT)
                        result = true;
                    break;
                // A permanent assignment needs no parent lookup.
                case Server.Infrastructure.Contracts.Node.NetgroupType.ADPERMANENTASSIGNMENT:
                    result = true;
                    break;
                default:
                    result = false;
                    break;
            }

            return result;
        }
        /// <summary>
        /// MoveClientSettings.Convert turns the server's auto-move settings into the local model.
        /// </summary>
        public MoveClientSettings GetMoveClientSettings(string serverName) =>
            MoveClientSettings.Convert(
                RequestManager.Service.Execute(serverName,
              (INodeWcfController s) => s.GetAutoMoveClientSettings()).Value);

        /// <summary>
        /// The types are sent as their int values, and the count comes from the one server named in
        /// param.
        /// </summary>
        public int GetChildrenCountByNetgroupId(IDParam param,
            IEnumerable<NetgroupType> netgroupTypes) =>
            RequestManager.Service.Execute(param.ServerName,
            (INodeWcfController s) => s.GetChildrenCountbyNetgroupId(param.ID,
            netgroupTypes.Cast<int>())).Value;
        /// <summary>
        /// Counts children by tenant across several servers with one batched Execute.
        /// </summary>
        public int GetChildrenCountByTenantId(List<string> serverNames,
            IEnumerable<long> tenantIds, NetgroupType[] netgroupTypes)
        {
            var tasks = new List<TaskParam<INodeWcfController, int>>();
            foreach (var item in serverNames)
            {
                tasks.Add(new TaskParam<INodeWcfController, int>
                {
                    Server = item,
                    Action = s => s.GetChildrenCountbyTenantId(
                        tenantIds, netgroupTypes.Cast<int>())
                });
            }
            // The same tenant IDs and types go to every server, and the counts are summed. An
            // empty server list returns 0.
            return RequestManager.Service.Execute(tasks).Sum(r => r.Value);
        }

        /// <summary>
        /// The returned Guid identifies the search on that server; pass it with the same server
        /// name to GetClientSearchData.
        /// </summary>
        public SearchClientsResult StartClientSearch(SearchClientsParam p)
        {
            // The IP range, the ping timeout in milliseconds and the reachable-only switch make up
            // the request.
            var r = RequestManager.Service.Execute(p.ServerName,
                (INodeWcfController s) => s.StartClientSearch(new StartClientSearchParam
                {
                    PingTimeoutMS = p.TimeoutMS,
                    StartIP = p.StartIP,
                    EndIP = p.EndIP,
                    ShowOnlyReachable = p.ShowOnlyReachable,
                }));
            return new SearchClientsResult
            {
                Guid = r.Value,
            };
        }
        public GetClientSearchStateResult GetClientSearchData(GetClientSearchStateParam p)
        {
            // Result is cast from int to ClientSearchResult, and every reported machine is mapped
            // with its group path and type.
            var r = RequestManager.Service.Execute(p.ServerName,
                (INodeWcfController s) => s.GetClientSearchStatus(p.Guid));
            return new GetClientSearchStateResult
            {
                Result = (Server.Infrastructure.Models.ClientSearchResult)r.Value.Result,
                Machines = r.Value.Items.Select(item => new ClientSearchItem
                {
                    Name = item.Name,
                    NetgroupID = item.NetgroupId,
                    IP = item.IP,
                    FullPath = item.GroupPath,
                    ClientType = (Server.Infrastructure.Models.TabNetgroup.NetgroupType)item.ClientType,
                    GroupNetgroupTypes = item.GroupNetgroupTypes,
                    IsClientInstalled = item.IsClientInstalled,
                    IsAuthorized = item.IsAuthorized,
                    ProgramVersion = item.ProgramVersion,
                }).ToList()
            };
        }
        public void PerformClientMoveNow(ItemPair<string, MoveClientSettings> param)
        {
            // The patterns are rewritten in place on the caller's rule objects, so the same
            // settings object should not be passed twice. The conversion has to run before the
            // request is built, because the mapped rules read the converted patterns.
            foreach (var rule in param.Value.Rules)
            {
                rule.ClientPattern = rule.ClientPattern.ParseExplorerToLike();
                rule.GroupPattern = rule.GroupPattern.ParseExplorerToLike();
            }
            RequestManager.Service.Execute(param.Key, (INodeWcfController s) =>
            s.TriggerAutoMoveClients(new TriggerAutoMoveClientsParam
            {
                MoveOnlySelfActivated = param.Value.MoveOnlySelfActivated,
                UseDefaultSettings = param.Value.UseDefaultSettings,
                Rules = param.Value.Rules.Select(rule => new Server.Infrastructure.Contracts.Node.MoveClientRule
                {
                    ClientPattern = rule.ClientPattern,
                    ClientType = rule.ClientType,
                    Enabled = rule.Enabled,
                    GroupPattern = rule.GroupPattern,
                    Priority = rule.Priority,
                    RuleType = rule.RuleType
                }).ToList()
            }));
        }
        public void SetAutoMoveClientSettings(ItemPair<string, MoveClientSettings> param)
        {
            // The same in-place pattern rewrite as PerformClientMoveNow: the caller's rules are
            // changed, and running this twice on one object converts the patterns twice.
            foreach (var rule in param.Value.Rules)
            {
                rule.ClientPattern = rule.ClientPattern.ParseExplorerToLike();
                rule.GroupPattern = rule.GroupPattern.ParseExplorerToLike();
            }
            // Unlike PerformClientMoveNow, this call also sends the interval, cast to int, and the
            // DateTime.
            RequestManager.Service.Execute(param.Key, (INodeWcfController s) =>
            s.SetAutoMoveClientsSettings(new SetAutoMoveClientsSettingsParam
            {
                ClientAutoMoveInterval = (int)param.Value.Interval,
                DateTime = param.Value.DateTime,
                MoveOnlySelfActivated = param.Value.MoveOnlySelfActivated,
                UseDefaultSettings = param.Value.UseDefaultSettings,
                Rules = param.Value.Rules.Select(rule => new Server.Infrastructure.Contracts.Node.MoveClientRule
                {
                    ClientPattern = rule.ClientPattern,
                    ClientType = rule.ClientType,
                    Enabled = rule.Enabled,
                    GroupPattern = rule.GroupPattern,
                    Priority = rule.Priority,
                    RuleType = rule.RuleType
                }).ToList()
            }));
        }
        public List<NetgroupMmsItem> GetAssignedClients(IDParam param)
        {
            // ServerName on each item is the server that was asked, not a value from the reply.
            var r = RequestManager.Service.Execute(param.ServerName, (INodeWcfController s) => s.GetAssignedClients(param.ID));
            var list = new List<NetgroupMmsItem>();
            foreach (var item in r.Value)
            {
                list.Add(new NetgroupMmsItem
                {
                    MachineName = item.MachineName,
                    AssignedServer = item.AssignedServer,
                    NetgroupID = item.NetgroupId,
                    ServerName = param.ServerName
                });
            }
            return list;
        }
        public List<ItemPair<string, int>> ActivateClients(string serverName,
            IList<string> machineNames, int netgroupId)
        {
            // A null or empty name list returns an empty result without calling the server.
            if (machineNames != null && machineNames.Any())
            {
                // MachineNames is copied into a new list, so later changes to the caller's list do
                // not reach the request.
                var param = new ActivateClientParam
                {
                    MachineNames = machineNames.ToList(),
                    NetgroupId = netgroupId
                };
                // Each reply pair keeps the machine name as key, with the int value the server
                // gave for it.
                return RequestManager.Service.Execute(serverName,
                    (INodeWcfController s) => s.ActivateClient(param)).Value.MachineNames.Select(item =>
                    new ItemPair<string, int>(item.Key, item.Value)).ToList();
            }
            // An empty list, not null, is returned when there is nothing to activate.
            return new List<ItemPair<string, int>>();
        }
        public List<NetgroupMmsItem> GetClientServerMapping(string serverName)
        {
            // Same mapping as GetAssignedClients, but with no netgroup ID in the request.
            var r = RequestManager.Service.Execute(serverName, (INodeWcfController s) => s.GetClientServerMapping());
            var list = new List<NetgroupMmsItem>();
            foreach (var item in r.Value)
            {
                list.Add(new NetgroupMmsItem
                {
                    MachineName = item.MachineName,
                    AssignedServer = item.AssignedServer,
                    NetgroupID = item.NetgroupId,
                    ServerName = serverName
                });
            }
            return list;
        }
        public void AddADDomain(AdLoginItem login)
        {
            // The password is sent as given, without Convert.
            RequestManager.Service.Execute(login.ServerName,
                (INodeWcfController s) => s.AddAdDomain(new AdDomainParam
                {
                    Server = login.ADServerName,
                    Domain = login.Domain,
                    UserName = login.UserName,
                    Password = login.Password
                }));
        }
        public void SyncAD(string serverName, int netgroupId)
        {
            RequestManager.Service.Execute(serverName, (INodeWcfController s) => s.SyncAd(netgroupId));
        }
        public void SetComment(IDsParam param, string comment)
        {
            // The same comment is set on every listed netgroup of every server.
            var tasks = new List<TaskParam<INodeWcfController>>();
            foreach (var p in param)
                tasks.Add(new TaskParam<INodeWcfController>
                {
                    Server = p.ServerName,
                    Action = s => s.SetComment(new SetCommentParam
                    {
                        NetgroupIds = p.IDs,
                        Comment = comment
                    }),
                });
            RequestManager.Service.Execute(tasks);
        }
        /// <summary>
        /// preserveClientJobs and preserveClientExclusions are sent as given and default to false.
        /// </summary>
        public void MoveClient(IDsParamElem netgroupIDs, IDParam targetNetgroupId,
            bool preserveClientJobs = false, bool preserveClientExclusions = false)
        {
            // The request goes to the server of the source IDs. Only the ID of targetNetgroupId is
            // sent, so the target is resolved on that same server and its ServerName is not used.
            RequestManager.Service.Execute(netgroupIDs.ServerName, (INodeWcfController s) => s.MoveClients(new MoveClientsParam
            {
                NetgroupIds = netgroupIDs.IDs,
                TargetNetgroupId = targetNetgroupId.ID,
                PreserveClientJobs = preserveClientJobs,
                PreserveClientExclusions = preserveClientExclusions
            }));
        }
        public void MoveGroup(string serverName,
          int netgroupId, int targetNetgroupId)
        {
            // Both the group and its new parent are IDs on the same server.
            RequestManager.Service.Execute(serverName, (INodeWcfController s) => s.MoveGroup(new MoveGroupParam
            {
                NetgroupId = netgroupId,
                TargetNetgroupId = targetNetgroupId
            }));
        }
        public void UpdateMachineName(IDParam netgroupId, string machineName)
        {
            // Only one netgroup is renamed per call.
            RequestManager.Service.Execute(netgroupId.ServerName, (INodeWcfController s) => s.UpdateMachineName(new UpdateMachineNameParam
            {
                MachineName = machineName,
                NetgroupId = netgroupId.ID
            }));
        }
        public void UpdateAuthorization(IDsParam netgroupIDs, bool authorize)
        {
            var param = new List<TaskParam<INodeWcfController>>();
            // The same authorize flag is sent to every server.
            foreach (var p in netgroupIDs)
                param.Add(new TaskParam<INodeWcfController>
                {
                    Server = p.ServerName,
                    Action = s => s.UpdateAuthorization(p.IDs, authorize),
                });
            RequestManager.Service.Execute(param);
        }
        public void ResetToDefault(IDsParam netgroupIDs)
        {
            var tasks = new List<TaskParam<INodeWcfController>>();
            // One ResetToDefaults task per server, batched into one Execute.
            foreach (var id in netgroupIDs)
            {
                var task = new TaskParam<INodeWcfController>
                {
                    Server = id.ServerName,
                    Action = s => s.ResetToDefaults(id.IDs)
                };
                tasks.Add(task);
            }
            RequestManager.Service.Execute(tasks);
        }
        public void UnbindActiveDirectory(string serverName, int netgroupId)
        {
            RequestManager.Service.Execute(serverName, (INodeWcfController s) => s.UnbindActiveDirectory(netgroupId));
        }

        /// <summary>
        /// Returns the value the server gives for the new group.
        /// </summary>
        public int AddGroup(string serverName,
            string name, int parentId, bool assignParentSettings) =>
            RequestManager.Service.Execute(serverName,
            (INodeWcfController s) => s.AddGroup(new AddGroupParam
            {
                AssignParentSettings = assignParentSettings,
                GroupName = name,
                ParentNetgroupId = parentId
            })).Value;
        public void AssignSubnetMms(IDsParamElem netgroupIDs,
            int serverNetgroupId)
        {
            // Sent only to the server that owns netgroupIDs, with the subnet server given by its
            // netgroup ID on that server.
            RequestManager.Service.Execute(netgroupIDs.ServerName, (INodeWcfController s) =>
            s.AssignSubnetServer(new AssignSubnetServerParam
            {
                NetgroupIds = netgroupIDs.IDs,
                SubnetServerNetgroupId = serverNetgroupId
            }));
        }
        public void DeleteServer(IDsParam netgroupIDs)
        {
            // Same per-server batch as DeleteNodes, but calling DeleteServer.
            var param = new List<TaskParam<INodeWcfController>>();
            foreach (var p in netgroupIDs)
                param.Add(new TaskParam<INodeWcfController>
                {
                    Server = p.ServerName,
                    Action = s => s.DeleteServer(p.IDs),
                });
            RequestManager.Service.Execute(param);
        }
        public GetSoftwareInventoryUpdatesResult GetSoftwareInventoryUpdates(IDParam param)
        {
            var r = RequestManager.Service.Execute(param.ServerName,
                (INodeWcfController s) => s.GetSoftwareInventoryUpdates(param.ID));
            // InstallDate becomes null unless it is later than DateTimeEx.MinValue, so a date
            // equal to that minimum is not passed on, unlike GetSoftwareInventory, which copies it
            // as it is; HasDetails is always false, and ServerName is the server asked.
            return new GetSoftwareInventoryUpdatesResult
            {
                Updates = r.Value.Select(row => new SoftwareInventoryItem
                {
                    ID = row.Id,
                    MachineName = row.MachineName,
                    DateTime = row.DateTime,
                    ProgramName = row.ProgramName,
                    InstallDate = row.InstallDate > DateTimeEx.MinValue ? row.InstallDate : null,
                    IsUpdate = row.IsUpdate,
                    ParentID = row.ParentId,
                    Publisher = row.Publisher,
                    UninstallString = row.UninstallString,
                    UserSid = row.UserSid,
                    Version = row.Version,
                    Installed = row.Installed,
                    ServerName = param.ServerName,
                    HasDetails = false,
                    TenantId = row.TenantId
                }).ToList()
            };
        }
    }
}
