/*
 * Defines the serializable contracts that carry client data between the admin database layer and
 * its callers. ClientViewItem.Convert flattens one ClientOverviewItem row into a display row,
 * using a server name and an OS type that the caller supplies. ClientDetailsData bundles such a
 * row with netgroup and hardware data. ClientViewItem lazily builds and caches two lookup
 * parameters from its server, netgroup and machine fields, so those fields should be final before
 * either parameter is first read. The remaining types carry paging input, a paged result, software
 * inventory updates and the inputs for uninstalling a client.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabClient;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;
using NetgroupType = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup.NetgroupType;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabServer;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
using System.Text;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client
{
    /// <summary>
    /// Everything the detail view shows for one client: its overview row, its netgroup and its
    /// hardware inventory.
    /// </summary>
    [DataContract]
    public sealed class ClientDetailsData
    {
        /// <summary>
        /// The three parts are only holders; nothing in this class fills or checks them, so any of
        /// them can be null.
        /// </summary>
        [DataMember]
        public ClientViewItem ClientViewItem { get; set; }

        [DataMember]
        public NetgroupItem NetgroupItem { get; set; }

        /// <summary>
        /// Because DataMember sets no Name, this is serialized under the member name HardwareInfo,
        /// not under the type's name.
        /// </summary>
        [DataMember]
        public HardwareInventoryItem HardwareInfo { get; set; }
    }

    /// <summary>
    /// Flattened client row combining overview, network, OS, statistics and tenant data for
    /// display.
    /// </summary>
    [DataContract]
    public sealed class ClientViewItem
    {
        /// <summary>
        /// Null until the matching property is first read; from then on the stored value is
        /// returned unchanged.
        /// </summary>
        private IDParam? _netgroupIdParam;
        private NameParam? _nameParam;

        /// <summary>
        /// Read together with ServerName when NetgroupIDParam is built.
        /// </summary>
        [DataMember]
        public int NetgroupID { get; set; }

        [DataMember]
        public NetgroupType NetgroupType { get; set; }

        /// <summary>
        /// Convert takes this from its serverName argument, not from the row, and passes the same
        /// server to TenantItem.Convert.
        /// </summary>
        [DataMember]
        public string ServerName { get; set; }

        /// <summary>
        /// Paired with ServerName when NameParam is built.
        /// </summary>
        [DataMember]
        public string MachineName { get; set; }

        [DataMember]
        public string Alias { get; set; }

        /// <summary>
        /// Built on first read and cached. Changing ServerName or NetgroupID afterwards does not
        /// refresh it. The cache is not serialized, so a deserialized copy rebuilds it from its own
        /// values.
        /// </summary>
        [XmlIgnore]
        [IgnoreDataMember]
        public IDParam NetgroupIDParam
        {
            // The assignment inside the parentheses fills the cache and yields the new value in
            // one step, so the constructor runs only while the field is still null.
            get { return _netgroupIdParam ?? (_netgroupIdParam = new IDParam(ServerName, NetgroupID)).Value; }
        }

        /// <summary>
        /// Same caching rule as NetgroupIDParam, but based on ServerName and MachineName.
        /// </summary>
        [XmlIgnore]
        [IgnoreDataMember]
        public NameParam NameParam
        {
            // Built the same way as NetgroupIDParam, so a MachineName change made after the first
            // read is not seen here.
            get { return _nameParam ?? (_nameParam = new NameParam(ServerName, MachineName)).Value; }
        }

        [DataMember]
        public string Comment { get; set; }

        [DataMember]
        public string Engine1Version { get; set; }

        [DataMember]
        public string Language { get; set; }

        [DataMember]
        public string Engine2Version { get; set; }

        [DataMember]
        public string ProgramVersion { get; set; }

        /// <summary>
        /// Nullable, unlike Engine1Date and Engine2Date, which Convert copies without any null
        /// handling.
        /// </summary>
        [DataMember]
        public DateTime? LastAccess { get; set; }

        [DataMember]
        public DateTime Engine1Date { get; set; }

        [DataMember]
        public DateTime Engine2Date { get; set; }

        [DataMember]
        public UpdateState Engine1Status { get; set; }

        [DataMember]
        public UpdateState Engine2Status { get; set; }

        [DataMember]
        public string SubnetMms { get; set; }

        [DataMember]
        public string ScanServer { get; set; }

        [DataMember]
        public string LastActiveUser { get; set; }

        [DataMember]
        public BatteryStatus BatteryStatus { get; set; }

        [DataMember]
        public bool AutoUpdateVirusDB { get; set; }

        [DataMember]
        public bool AutoUpdateProgram { get; set; }

        /// <summary>
        /// Casting the row's nullable value keeps a missing reboot mode null instead of turning it
        /// into an enum member.
        /// </summary>
        [DataMember]
        public RebootModeType? RebootMode { get; set; }

        [DataMember]
        public string Domain { get; set; }

        // Networkinfo
        [DataMember]
        public string NetworkInterfaceName { get; set; }

        [DataMember]
        public string MacAddress { get; set; }

        [DataMember]
        public string IPv4 { get; set; }

        [DataMember]
        public string Dns { get; set; }

        [DataMember]
        public string IPv6 { get; set; }

        [DataMember]
        public string SubnetMask { get; set; }

        [DataMember]
        public string Gateway { get; set; }

        [DataMember]
        public string Group { get; set; }

        [DataMember]
        public string DhcpServer { get; set; }

        [DataMember]
        public string PrimaryWins { get; set; }

        [DataMember]
        public string SecondaryWins { get; set; }

        // OSInfo
        [DataMember]
        public OsType OSType { get; set; }

        /// <summary>
        /// Derived rather than copied: Convert sets it after the object initializer, based on
        /// OsFlags.
        /// </summary>
        [DataMember]
        public OsArchitecture OsArchitecture { get; set; }

        [DataMember]
        public Capabilities Capabilities { get; set; }

        [DataMember]
        public SecurityState SecurityState { get; set; }

        // Stats
        [DataMember]
        public ulong? NumberScannedFiles { get; set; }

        [DataMember]
        public ulong? NumberVirusFound { get; set; }

        [DataMember]
        public DateTime? StatisticFrom { get; set; }

        [DataMember]
        public DateTime? StatisticTo { get; set; }

        // Tenant
        [DataMember]
        public TenantItem Tenant { get; set; }

        [DataMember]
        public bool IsRebootRequired { get; set; }

        [DataMember]
        public string OsFeatureVersion { get; set; }
        
        [DataMember]
        public bool FoundMatchingFeatureVersion { get; set; }
        
        [DataMember]
        public string SPackInfo { get; set; }

        [DataMember]
        public DateTime? LastHeartbeat { get; set; }

        [DataMember]
        public string SysSecVersion { get; set; }

        /// <summary>
        /// The raw numeric battery, reboot, capability and status values are cast to enums without
        /// range checks. Unknown values pass through as undefined enum members. Missing file and
        /// virus counts become 0, while missing dates stay null.
        /// </summary>
        public static ClientViewItem Convert(string serverName, OsType osType, ClientOverviewItem row)
        {
            // Most fields are copied or cast straight from row. ServerName and OSType come from
            // the arguments, and Tenant combines row.Tenant with serverName. OsArchitecture is set
            // below, and SecurityState is never assigned here, so it keeps its default.
            var item = new ClientViewItem
            {
                ServerName = serverName,
                MachineName = row.MachineName,
                Alias = row.Alias,
                NetgroupType = (NetgroupType)row.NetgroupType,
                Engine1Date = row.Engine1Date,
                Engine2Date = row.Engine2Date,
                ProgramVersion = row.ProgramVersion,
                AutoUpdateProgram = row.AutoUpdateProgram,
                AutoUpdateVirusDB = row.AutoUpdateVirusDb,
                BatteryStatus = (BatteryStatus)row.BatteryStatus,
                RebootMode = (RebootModeType?)row.RebootMode,
                NetgroupID = row.NetgroupId,
                Capabilities = (Capabilities)row.Capabilities,
                Comment = row.Comment,
                Group = row.Group,
                LastActiveUser = row.LastActiveUser,
                Language = row.Language,
                Engine1Version = row.Engine1Version,
                Engine2Version = row.Engine2Version,
                Engine2Status = (UpdateState)row.Engine2Status,
                Engine1Status = (UpdateState)row.Engine1Status,
                OSType = osType,
                SubnetMms = row.SubnetMms,
                ScanServer = row.ScanServer,
                IPv4 = row.Ipv4,
                IPv6 = row.Ipv6,
                NetworkInterfaceName = row.NetworkInterfaceName,
                MacAddress = row.MacAddress,
                SubnetMask = row.SubnetMask,
                DhcpServer = row.DhcpServer,
                Gateway = row.Gateway,
                Dns = row.Dns,
                PrimaryWins = row.PrimaryWins,
                SecondaryWins = row.SecondaryWins,
                Domain = row.Domain,
                LastAccess = row.LastAccess,
                StatisticFrom = row.StatisticFrom,
                StatisticTo = row.StatisticTo,
                NumberScannedFiles = row.NumberScannedFiles ?? 0,
                NumberVirusFound = row.NumberVirusFound ?? 0,
                Tenant = TenantItem.Convert(row.Tenant, serverName),
                IsRebootRequired = row.IsRebootRequired,
                OsFeatureVersion = row.OsFeatureVersion,
                FoundMatchingFeatureVersion = row.FoundMatchingFeatureVersion,
                SPackInfo = row.SPackInfo,
                LastHeartbeat = row.LastHeartbeat,
                SysSecVersion = row.SysSecVersion
            };

            // OsFlags 1 means 64-bit and any other value means 32-bit. A null OsFlags leaves the
            // enum default.
            if (row.OsFlags.HasValue)
            {
                // The test is equality with 1 only, so OsFlags 0 and OsFlags 2 both give OS32Bit,
                // never an unknown value.
                item.OsArchitecture = row.OsFlags.Value == 1 ? OsArchitecture.OS64Bit : OsArchitecture.OS32Bit;
            }

            // The two cached parameter fields are still null at this point, so each is built from
            // these values the first time it is read.
            return item;
        }
    }

    /// <summary>
    /// TotalCount is carried separately from Items, so it can differ from Items.Count.
    /// </summary>
    [DataContract]
    public sealed class GetClientOverviewResult
    {
        /// <summary>
        /// Null unless a caller sets it; nothing in this class creates the list.
        /// </summary>
        [DataMember]
        public List<ClientViewItem> Items { get; set; }

        [DataMember]
        public int TotalCount { get; set; }
    }

    [DataContract]
    public sealed class GetClientsOverViewParam
    {
        [DataMember]
        public int? PageSize { get; set; }

        /// <summary>
        /// Defaults to 0 when not supplied, while a missing PageSize stays null.
        /// </summary>
        [DataMember]
        public int PageIndex { get; set; }
    }

    [DataContract]
    public class GetSoftwareInventoryUpdatesResult
    {
        /// <summary>
        /// Null unless a caller sets it; the class creates no list of its own.
        /// </summary>
        [DataMember]
        public List<SoftwareInventoryItem> Updates { get; set; }
    }

    /// <summary>
    /// There is no parameterless constructor. DataContractSerializer does not need one to
    /// deserialize this type.
    /// </summary>
    [DataContract]
    public class UninstallClientParam
    {
        [DataMember]
        public bool DeleteBackupArchives { get; set; }

        [DataMember]
        public string UserName { get; set; }

        /// <summary>
        /// Neither argument is checked, so a null userName is stored as it is.
        /// </summary>
        public UninstallClientParam(bool deleteBackupArchives, string userName)
        {
            DeleteBackupArchives = deleteBackupArchives;
            UserName = userName;
        }
    }
}
