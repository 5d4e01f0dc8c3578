/*
 * Declares the WCF contract for the node tree: clients, groups and servers addressed mostly by
 * netgroup id, Active Directory domains and groups, client messages, hardware and software
 * inventory, and moving clients and groups. Operations take netgroup ids, domain ids, machine
 * names or parameter objects, and return a result type, a count or nothing. A client search has a
 * call order: StartClientSearch returns a Guid, and GetClientSearchStatus is then queried with
 * that Guid.
 */
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node;
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Controllers
{
    /// <summary>
    /// This contract shares its namespace with the job, Linux, log and core admin contracts. The
    /// ServiceContract Name is what keeps the channels apart, and each OperationContract Name must
    /// stay unique within this one.
    /// </summary>
    [ServiceContract(Name = "NodeChannel", Namespace = "http://services.example/mms/admin")]
    public interface INodeWcfController
    {
        [OperationContract(Name = "ActivateClient")]
        ActivateClientResult ActivateClient(ActivateClientParam param);

        [OperationContract(Name = "AddAdDomain")]
        void AddAdDomain(AdDomainParam param);

        [OperationContract(Name = "AddClientMessage")]
        void AddClientMessage(AddClientMessageParam netgroupIds);

        [OperationContract(Name = "AddGroup")]
        int AddGroup(AddGroupParam param);

        [OperationContract(Name = "AdCheckServerDomain")]
        AdCheckServerDomainResult AdCheckServerDomain(AdDomainParam param);

        [OperationContract(Name = "AllowSubnetAutoUpdate")]
        void AllowSubnetAutoUpdate(List<int> netgroupIds);

        [OperationContract(Name = "AssignAdGroup")]
        AssignAdGroupResult AssignAdGroup(AssignAdGroupParam param);

        [OperationContract(Name = "AssignSubnetServer")]
        void AssignSubnetServer(AssignSubnetServerParam param);

        /// <summary>
        /// A single bool argument lets one operation cover both values of authorize for every
        /// netgroup id in the list.
        /// </summary>
        [OperationContract(Name = "UpdateAuthorization")]
        void UpdateAuthorization(List<int> netgroupIds, bool authorize);

        [OperationContract(Name = "BrowseClientDeviceInfo")]
        BrowseClientDeviceInfoResult BrowseClientDeviceInfo(BrowseClientDeviceInfoParam param);

        [OperationContract(Name = "BrowseClientFileInfo")]
        BrowseClientFileInfoResult BrowseClientFileInfo(BrowseClientFileInfoParam param);

        [OperationContract(Name = "BrowseClientFiles")]
        BrowseClientFilesResult BrowseClientFiles(BrowseClientFilesParam param);

        [OperationContract(Name = "DeleteAdServerDomain")]
        void DeleteAdServerDomain(List<int> serverDomainIds);

        [OperationContract(Name = "DeleteMessages")]
        void DeleteMessages(List<int> messageIds);

        /// <summary>
        /// DeleteNodes and DeleteServer both take lists of netgroup ids, so servers are identified
        /// here the same way as other nodes.
        /// </summary>
        [OperationContract(Name = "DeleteNodes")]
        void DeleteNodes(List<int> netgroupIds);

        [OperationContract(Name = "DeleteServer")]
        void DeleteServer(List<int> netgroupIds);

        [OperationContract(Name = "GetActiveDirectorySettings")]
        GetActiveDirectorySettingsResult GetActiveDirectorySettings(int netgroupId);

        /// <summary>
        /// Fetches the groups of a single domain. GetAdGroups, below, batches several domain ids
        /// and returns a dictionary instead.
        /// </summary>
        [OperationContract(Name = "GetAdGroupsWithForcedSync")]
        GetAdGroupsResult GetAdGroupsWithForcedSync(int serverDomainId);

        /// <summary>
        /// The data contract serializer sends this int-keyed dictionary as a sequence of key and
        /// value entries.
        /// </summary>
        [OperationContract(Name = "GetAdGroups")]
        Dictionary<int, GetAdGroupsResult> GetAdGroups(int[] serverDomainIds);

        [OperationContract(Name = "GetAdServerDomain")]
        GetAdServerDomainResult GetAdServerDomain(int serverDomainId);

        [OperationContract(Name = "GetAdServerDomains")]
        List<AdServerDomainItem> GetAdServerDomains();

        [OperationContract(Name = "GetAssignedClients")]
        List<ClientServerMapping> GetAssignedClients(int netgroupId);

        [OperationContract(Name = "GetAutoMoveClientSettings")]
        GetAutoMoveClientSettingsResult GetAutoMoveClientSettings();

        /// <summary>
        /// GetChildrenCountbyNetgroupId and GetChildrenCountbyTenantId filter by netgroup types
        /// passed as plain ints. Tenant ids here are long, while netgroup ids throughout this
        /// contract are int.
        /// </summary>
        [OperationContract(Name = "GetChildrenCountbyNetgroupId")]
        int GetChildrenCountbyNetgroupId(int netgroupId, IEnumerable<int> netgroupTypes);

        [OperationContract(Name = "GetChildrenCountbyTenantId")]
        int GetChildrenCountbyTenantId(IEnumerable<long> tenantIds, IEnumerable<int> netgroupTypes);

        
        /// <summary>
        /// The type argument is a plain int, and the contract states no range for it.
        /// </summary>
        [OperationContract(Name = "GetClientCount")]
        int GetClientCount(int type);

        [OperationContract(Name = "GetClientMessages")]
        List<ClientMessage> GetClientMessages(GetClientMessagesParam param);

        /// <summary>
        /// Takes the same GetClientMessagesParam as GetClientMessages, so one filter object serves
        /// both the list and its count.
        /// </summary>
        [OperationContract(Name = "GetClientMessagesCount")]
        int GetClientMessagesCount(GetClientMessagesParam param);

        [OperationContract(Name = "GetClientOverviewItems")]
        List<ClientOverviewItem> GetClientOverviewItems(GetClientOverviewItemsParam param);

        /// <summary>
        /// Takes the Guid type that StartClientSearch returns, which is how a caller refers to a
        /// search it has started.
        /// </summary>
        [OperationContract(Name = "GetClientSearchStatus")]
        GetClientSearchStatusResult GetClientSearchStatus(Guid guid);

        [OperationContract(Name = "GetClientServerMapping")]
        List<ClientServerMapping> GetClientServerMapping();

        [OperationContract(Name = "GetHardwareInventory")]
        List<HardwareInventoryItem> GetHardwareInventory(GetHardwareInventoryParam param);

        [OperationContract(Name = "GetIdsOfUsedRssAndTheContainingGroups")]
        List<int> GetIdsOfUsedRssAndTheContainingGroups();

        /// <summary>
        /// GetNode returns a NetgroupItem for one id, while GetNodes returns objects of a different
        /// type, Node.
        /// </summary>
        [OperationContract(Name = "GetNode")]
        NetgroupItem GetNode(int netgroupId);

        [OperationContract(Name = "GetNodes")]
        List<Node> GetNodes(GetNodesParam param);

        [OperationContract(Name = "GetSoftwareInventory")]
        List<SoftwareInventoryItem> GetSoftwareInventory(GetSoftwareInventoryParam param);

        /// <summary>
        /// Unlike GetClientMessagesCount, this count takes its own GetSoftwareInventoryCountParam
        /// rather than the GetSoftwareInventoryParam used by GetSoftwareInventory.
        /// </summary>
        [OperationContract(Name = "GetSoftwareInventoryCount")]
        int GetSoftwareInventoryCount(GetSoftwareInventoryCountParam param);

        /// <summary>
        /// Takes a single softwareInventoryId rather than a parameter object.
        /// </summary>
        [OperationContract(Name = "GetSoftwareInventoryUpdates")]
        List<SoftwareInventoryItem> GetSoftwareInventoryUpdates(int softwareInventoryId);

       
        [OperationContract(Name = "MoveClients")]
        void MoveClients(MoveClientsParam param);

        [OperationContract(Name = "MoveGroup")]
        void MoveGroup(MoveGroupParam param);

        [OperationContract(Name = "ResetToDefaults")]
        void ResetToDefaults(List<int> netgroupIds);

        [OperationContract(Name = "SetAutoMoveClientsSettings")]
        void SetAutoMoveClientsSettings(SetAutoMoveClientsSettingsParam settingsParam);

        [OperationContract(Name = "SetComment")]
        void SetComment(SetCommentParam param);

        [OperationContract(Name = "StartClientSearch")]
        Guid StartClientSearch(StartClientSearchParam param);

        [OperationContract(Name = "SyncAd")]
        void SyncAd(int netgroupId);

        /// <summary>
        /// Identifies servers by machine name strings, not by netgroup ids.
        /// </summary>
        [OperationContract(Name = "SyncSubnetServer")]
        SyncSubnetServerResult SyncSubnetServer(List<string> machineNames);

        [OperationContract(Name = "TriggerAutoMoveClients")]
        void TriggerAutoMoveClients(TriggerAutoMoveClientsParam param);

        [OperationContract(Name = "UnbindActiveDirectory")]
        void UnbindActiveDirectory(int netgroupId);

        /// <summary>
        /// Returns an int, whereas AddAdDomain returns nothing.
        /// </summary>
        [OperationContract(Name = "UpdateADDomain")]
        int UpdateADDomain(UpdateADDomainParam param);

        [OperationContract(Name = "UpdateMachineName")]
        void UpdateMachineName(UpdateMachineNameParam param);

        /// <summary>
        /// Takes IEnumerable&lt;int&gt;, which the serializer sends as a plain sequence of ints,
        /// and answers with a single bool for the whole set.
        /// </summary>
        [OperationContract(Name = "CanBeMovedToOtherTenant")]
        bool CanBeMovedToOtherTenant(IEnumerable<int> netgroupIds);
    }
}
