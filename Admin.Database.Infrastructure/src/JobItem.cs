/*
 * Holds one scan job as a serializable data contract and translates it to and from the ScanJobItem
 * contract type. GetDefault builds a new job from the per-type defaults of its nested parameter
 * objects. The copy constructor duplicates an existing job, and the two Convert methods map each
 * field in both directions, casting enum-typed values to and from their numeric forms. IDParam and
 * NameParam are derived keys, computed lazily from ServerName plus ID or MachineName and cached in
 * private fields; they are kept out of both XML and data-contract serialization.
 */
using System;
using System.Runtime.Serialization;
using System.Text;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Jobs;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabJob;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;
using JobType = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabJob.Type;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract()]
    public class JobItem
    {
        [DataMember()]
        public DateTime? Date { get; set; }

        /// <summary>
        /// Cache for IDParam; it stays null until the getter first runs. IDParam must be a value
        /// type because it is wrapped in Nullable.
        /// </summary>
        private Nullable<IDParam> _idParam;
        /// <summary>
        /// Cache for NameParam, filled on the first read of that property in the same way as
        /// _idParam.
        /// </summary>
        private Nullable<NameParam> _nameParam;
        [DataMember()]
        public string Directory { get; set; }

        [DataMember()]
        public int? Error { get; set; }

        [DataMember()]
        public int? FilesToScan { get; set; }

        [DataMember()]
        public string GroupName { get; set; }

        [DataMember()]
        public NetgroupType? GroupType { get; set; }

        [DataMember()]
        public bool HasLogs { get; set; }

        [DataMember()]
        public int ID { get; set; }

        [System.Xml.Serialization.XmlIgnore()]
        [System.Runtime.Serialization.IgnoreDataMemberAttribute()]
        public IDParam IDParam {
            get {
                // The ?? assignment builds the key only while the cache is empty, so the key
                // reflects ServerName and ID at the first read. If ServerName is "A" and ID is 5
                // at that read, later setting ID to 6 still returns the key built from "A" and 5.
                return (this._idParam ?? (this._idParam = new IDParam(this.ServerName, this.ID))).Value;
            }
        }

        [DataMember()]
        public int? Infected { get; set; }

        [DataMember()]
        public IntervalParam Interval { get; set; }

        [DataMember()]
        public string JobFolders { get; set; }

        [DataMember()]
        public JobParam JobParam { get; set; }

        [DataMember()]
        public JobType JobType { get; set; }

        [DataMember()]
        public string MachineName { get; set; }

        [DataMember()]
        public int? MotherID { get; set; }

        [DataMember()]
        public string Name { get; set; }

        [System.Xml.Serialization.XmlIgnore()]
        [System.Runtime.Serialization.IgnoreDataMemberAttribute()]
        public NameParam NameParam {
            get {
                // Same caching as IDParam: the key is built from ServerName and MachineName on the
                // first read and reused afterwards.
                return (this._nameParam ?? (this._nameParam = new NameParam(this.ServerName, this.MachineName))).Value;
            }
        }

        [DataMember()]
        public NetgroupType NetgroupType { get; set; }

        [DataMember()]
        public DateTime? Periodic { get; set; }

        [DataMember()]
        public PriorityParam PriorityParam { get; set; }

        [DataMember()]
        public int? ReportID { get; set; }

        [DataMember()]
        public int? Scanned { get; set; }

        [DataMember()]
        public ScanParam ScanParam { get; set; }

        [DataMember()]
        public string ServerName { get; set; }

        [DataMember()]
        public DateTime? StartDate { get; set; }

        [DataMember()]
        public State? State { get; set; }

        [DataMember()]
        public Target Target { get; set; }

        [DataMember()]
        public TenantItem Tenant { get; set; }

        [DataMember()]
        public string UserContextPassword { get; set; }

        [DataMember()]
        public string UserContextUserName { get; set; }

        [DataMember()]
        public string VirusName { get; set; }

        [DataMember()]
        public int NetgroupId { get; set; }

        /// <summary> Default constructor.</summary>
        public JobItem() { }

        /// <summary> Copy constructor.</summary>
        /// <param name="other">The other.</param>
        public JobItem(JobItem other)
        {
            // A null source leaves every property at its default, so new JobItem(null) matches new
            // JobItem().
            if (other != null)
            {
                // The cache fields are not copied, so the new item rebuilds IDParam and NameParam
                // from its own values on first read.
                ID = other.ID;
                ServerName = other.ServerName;
                MachineName = other.MachineName;
                MotherID = other.MotherID;
                ReportID = other.ReportID;
                Infected = other.Infected;
                Error = other.Error;
                Scanned = other.Scanned;
                FilesToScan = other.FilesToScan;
                Name = other.Name;
                Directory = other.Directory;
                VirusName = other.VirusName;
                GroupName = other.GroupName;
                GroupType = other.GroupType;
                JobType = other.JobType;
                Target = other.Target;
                State = other.State;
                // The four nested parameter objects go through their own copy constructors instead
                // of being assigned. For JobParam a null source still yields a new instance with
                // every flag null, so the copy never has a null JobParam.
                ScanParam = new ScanParam(other.ScanParam);
                JobParam = new JobParam(other.JobParam);
                PriorityParam = new PriorityParam(other.PriorityParam);
                Date = other.Date;
                Interval = new IntervalParam(other.Interval);
                JobFolders = other.JobFolders;
                Periodic = other.Periodic;
                HasLogs = other.HasLogs;
                StartDate = other.StartDate;
                UserContextPassword = other.UserContextPassword;
                UserContextUserName = other.UserContextUserName;
                NetgroupType = other.NetgroupType;
                // Tenant is assigned directly rather than rebuilt, unlike the four parameter
                // objects above.
                Tenant = other.Tenant;
                NetgroupId = other.NetgroupId;
            }
        }

        /// <summary>
        /// Gets the default.
        /// </summary>
        /// <param name="scanJobType">Type of the scan job.</param>
        /// <param name="nodeType">Type of the netgroup.</param>
        /// <returns>JobItem.</returns>
        public static JobItem GetDefault(JobType scanJobType, NetgroupType nodeType)
        {
            // ID stays 0 and ServerName, MachineName and the name fields stay null; only
            // scheduling, parameter, type, target and state fields are filled. The Interval and
            // ScanParam defaults depend on scanJobType, and ScanParam also depends on nodeType.
            // nodeType is used nowhere else, so NetgroupType and GroupType keep their defaults.
            // Periodic and StartDate each read DateTime.Now separately, so they can differ
            // slightly.
            return new JobItem
            {
                Interval = IntervalParam.GetDefault(scanJobType),
                JobParam = Database.Infrastructure.JobParam.GetDefault(),
                ScanParam = Database.Infrastructure.ScanParam.GetDefault(scanJobType, nodeType),
                PriorityParam = Database.Infrastructure.PriorityParam.GetDefault(),
                Periodic = DateTime.Now,
                JobType = scanJobType,
                Target = (Target)ScanJobTarget.Directory,
                State = Admin.Server.Infrastructure.Models.TabJob.State.None,
                StartDate = DateTime.Now,
                UserContextUserName = string.Empty,
                UserContextPassword = string.Empty
            };
        }

        /// <summary>
        /// Converts the specified source.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="serverName">Name of the server.</param>
        /// <returns>JobItem.</returns>
        public static JobItem Convert(ScanJobItem source, string serverName)
        {
            // source must be non-null, and so must source.JobParam, because JobParam.Convert reads
            // its argument without a null check. ServerName comes from the serverName argument,
            // not from source, and the same name is passed to TenantItem.Convert. State and
            // GroupType are tested for null first, so a missing value stays null rather than being
            // cast.
            return new JobItem
            {
                ID = source.ID,
                Name = source.Name,
                Date = source.Date,
                ServerName = serverName,
                State = source.State == null ? null : (State?)source.State,
                Error = source.Error,
                Directory = source.Directory,
                FilesToScan = source.FilesToScan,
                GroupName = source.GroupName,
                GroupType = source.GroupType == null ? null : (NetgroupType?)source.GroupType,
                HasLogs = source.HasLogs,
                Infected = source.Infected,
                Interval = IntervalParam.Convert(source.Interval),
                JobFolders = source.JobFolders,
                JobParam = JobParam.Convert(source.JobParam),
                JobType = source.JobType,
                MachineName = source.MachineName,
                MotherID = source.MotherID,
                Periodic = source.Periodic,
                PriorityParam = Database.Infrastructure.PriorityParam.Convert(source.PriorityParam),
                ReportID = source.ReportID,
                ScanParam = Database.Infrastructure.ScanParam.Convert(source.ScanParam),
                Scanned = source.Scanned,
                StartDate = source.StartDate,
                Target = (Target)source.Target,
                UserContextPassword = source.UserContextPassword,
                UserContextUserName = source.UserContextUserName,
                VirusName = source.VirusName,
                NetgroupType = source.NetgroupType,
                Tenant = TenantItem.Convert(source.Tenant, serverName),
                NetgroupId = source.NetgroupId
            };
        }

        /// <summary>Convert the specified item.</summary>
        public ScanJobItem Convert()
        {
            // Nested parameters are null-checked here, so a null parameter on this item becomes
            // null on the result. State, GroupType and Target are cast to integers for the
            // contract. The cached IDParam and NameParam keys are not part of the result.
            return new ScanJobItem
            {
                ID = ID,
                Name = Name,
                Date = Date,
                ServerName = ServerName,
                State = State == null ? null : (int?)State,
                Error = Error,
                Directory = Directory,
                FilesToScan = FilesToScan,
                GroupName = GroupName,
                GroupType = GroupType == null ? null : (int?)GroupType,
                HasLogs = HasLogs,
                Infected = Infected,
                Interval = Interval == null ? null : Interval.Convert(),
                JobFolders = JobFolders,
                JobParam = JobParam == null ? null : JobParam.Convert(),
                JobType = JobType,
                MachineName = MachineName,
                MotherID = MotherID,
                Periodic = Periodic,
                PriorityParam = PriorityParam == null ? null : PriorityParam.Convert(),
                ReportID = ReportID,
                ScanParam = ScanParam == null ? null : Database.Infrastructure.ScanParam.Convert(ScanParam),
                Scanned = Scanned,
                StartDate = StartDate,
                Target = (int)Target,
                UserContextPassword = UserContextPassword,
                UserContextUserName = UserContextUserName,
                VirusName = VirusName,
                NetgroupType = NetgroupType,
                NetgroupId = NetgroupId
            };
        }
    }
}
