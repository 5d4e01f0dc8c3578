/*
 * Declares the serializable message types for restore, scan and backup jobs as plain property bags
 * for DataContractSerializer, with no logic, shared state or required call order. A RestoreJob
 * carries a list of RestoreFile entries, a ScanJobItem is built from IntervalParam, ScanJobParam,
 * PriorityParam and ScanParam objects, and AddScanJobsParam and AddBackupJobParam each pair an
 * integer Id with one job. Nullable members keep unset apart from zero or false, so readers must
 * expect null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabRestorejob;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabJob;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Jobs
{
	/// <summary>
	/// No DataMember sets Name or Order, so each element is named exactly after its property and
	/// members are serialized in alphabetical order. Renaming a property changes the element name
	/// that peers must match, and so does a change of case, such as DBID here versus DbId in
	/// RestoreJob.
	/// </summary>
	[DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
	public sealed class RestoreFile
	{
		[DataMember]
		public int DBID { get; set; }
		[DataMember]
		public string FileName { get; set; }
	}

	/// <summary>
	/// BackupId and JobId are nullable, so a restore can arrive with neither, and RestoreFiles has
	/// no initializer, so it may be null rather than empty.
	/// </summary>
	[DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
	public sealed class RestoreJob
	{
		[DataMember]
		public int? BackupId { get; set; }
		[DataMember]
		public string Comment { get; set; }
		[DataMember]
		public int DbId { get; set; }
		[DataMember]
		public int Id { get; set; }
		[DataMember]
		public int? JobId { get; set; }
		[DataMember]
		public string JobName { get; set; }
		[DataMember]
		public string MachineName { get; set; }
		[DataMember]
		public int NetgroupId { get; set; }
		[DataMember]
		public Options Options { get; set; }
		[DataMember]
		public Param Param { get; set; }
		[DataMember]
		public List<RestoreFile> RestoreFiles { get; set; }
		[DataMember]
		public string RestorePath { get; set; }
		[DataMember]
		public Result Result { get; set; }
		[DataMember]
		public string Summary { get; set; }
		[DataMember]
		public DateTime? TimeStampFinished { get; set; }
		[DataMember]
		public Contracts.Tenant.TenantContract Tenant { get; set; }
	}


	/// <summary>
	/// DaysOfWeek and Interval are raw ints with no range checks here, and UseStartTime is
	/// nullable, so readers face three states: true, false and unset.
	/// </summary>
	[DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
	public sealed class IntervalParam
	{
		[DataMember]
		public int DaysOfWeek { get; set; }
		[DataMember]
		public int Interval { get; set; }
		[DataMember]
		public bool? UseStartTime { get; set; }
	}

	/// <summary>
	/// NetgroupId and VirusName come after the alphabetical run in source, but the serializer still
	/// places them alphabetically among the other members, so moving properties within this class
	/// never changes the wire order.
	/// </summary>
	[DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
	public sealed class ScanJobItem
	{
		[DataMember]
		public DateTime? Date { get; set; }
		[DataMember]
		public string Directory { get; set; }
		[DataMember]
		public int? Error { get; set; }
		[DataMember]
		public int? FilesToScan { get; set; }
		[DataMember]
		public string GroupName { get; set; }
		[DataMember]
		public int? GroupType { get; set; }
		[DataMember]
		public bool HasLogs { get; set; }
		[DataMember]
		public int ID { get; set; }
		[DataMember]
		public int? Infected { get; set; }
		[DataMember]
		public IntervalParam Interval { get; set; }
		[DataMember]
		public string JobFolders { get; set; }
		[DataMember]
		public ScanJobParam JobParam { get; set; }
		[DataMember]
		public Models.TabJob.Type JobType { get; set; }
		[DataMember]
		public string MachineName { get; set; }
		[DataMember]
		public int? MotherID { get; set; }
		[DataMember]
		public string Name { get; set; }
		[DataMember]
		public Models.TabNetgroup.NetgroupType NetgroupType { get; set; }
		[DataMember]
		public DateTime? Periodic { get; set; }
		[DataMember]
		public PriorityParam PriorityParam { get; set; }
		[DataMember]
		public int? ReportID { get; set; }
		[DataMember]
		public int? Scanned { get; set; }
		[DataMember]
		public ScanParam ScanParam { get; set; }
		[DataMember]
		public string ServerName { get; set; }
		[DataMember]
		public DateTime? StartDate { get; set; }
		[DataMember]
		public int? State { get; set; }
		[DataMember]
		public int Target { get; set; }
		[DataMember]
		public Contracts.Tenant.TenantContract Tenant { get; set; }
		[DataMember]
		public string UserContextPassword { get; set; }
		[DataMember]
		public string UserContextUserName { get; set; }
		[DataMember]
		public int NetgroupId { get; set; }
		[DataMember]
		public string VirusName { get; set; }
	}

	/// <summary>
	/// The counters here are non-nullable ints, so a missing count reads as 0; only Date may be
	/// null.
	/// </summary>
	[DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
	public sealed class ScanJobLogItem
	{
		[DataMember]
		public string Content { get; set; }
		[DataMember]
		public int Id { get; set; }
		[DataMember]
		public int InfectedFiles { get; set; }
		[DataMember]
		public int JobId { get; set; }
		[DataMember]
		public int ReturnStatus { get; set; }
		[DataMember]
		public int ScannedFiles { get; set; }
		[DataMember]
		public DateTime? Date { get; set; }
		[DataMember]
		public int SuspectFiles { get; set; }
	}
	[DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
	public sealed class ScanJobParam
	{
		[DataMember]
		public bool? IsEnabled { get; set; }
		[DataMember]
		public bool? NotifyUser { get; set; }
		[DataMember]
		public bool? ReportProgress { get; set; }
		[DataMember]
		public bool? ResumeJobIfOffline { get; set; }
		[DataMember]
		public bool? ShutDownWhenFinished { get; set; }
		[DataMember]
		public bool? UserMayCancelJob { get; set; }
	}

	/// <summary>
	/// Unlike the other parameter objects, PriorityParam uses non-nullable members, so a missing
	/// element deserializes to 0 and false instead of null.
	/// </summary>
	[DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
	public sealed class PriorityParam
	{
		[DataMember]
		public int Priority { get; set; }
		[DataMember]
		public bool UseAllCpus { get; set; }
	}
	[DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
	public sealed class ScanParam
	{
		[DataMember]
		public bool? UseHeuristic { get; set; }
		[DataMember]
		public bool? ScanArchives { get; set; }
		[DataMember]
		public int? FileType { get; set; }
		[DataMember]
		public int? ActionOnVirus { get; set; }
		[DataMember]
		public bool? ScanMbr { get; set; }
		[DataMember]
		public int? ActionOnVirusRemovalFailed { get; set; }
		[DataMember]
		public int? Engines { get; set; }
		[DataMember]
		public int? ActionOnInfectedArchive { get; set; }
		[DataMember]
		public bool? ScanEmailArchives { get; set; }
		[DataMember]
		public bool? ScanDialer { get; set; }
		[DataMember]
		public bool? ScanRootkits { get; set; }
	}

	/// <summary>
	/// Nothing marks ScanJobItem as required, so a message may carry only the Id with a null job;
	/// AddBackupJobParam below has the same shape.
	/// </summary>
	[DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
	public sealed class AddScanJobsParam
	{
		[DataMember]
		public int Id { get; set; }
		[DataMember]
		public ScanJobItem ScanJobItem { get; set; }
	}

	[DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
	public sealed class AddBackupJobParam
	{
		[DataMember]
		public int Id { get; set; }
		[DataMember]
		public BackupJobItem BackupJob { get; set; }

	}

	[DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
	public sealed class BackupFile
	{
		[DataMember]
		public int Type { get; set; }
		[DataMember]
		public string FileName { get; set; }
	}

	/// <summary>
	/// Apart from the nullable TimeStampBackupReady, every number is a plain int, so CountMegaBytes
	/// holds whole megabytes and missing values read as 0.
	/// </summary>
	[DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
	public sealed class BackupItem
	{
		[DataMember]
		public string ArchiveName { get; set; }
		[DataMember]
		public string ArchivePath { get; set; }
		[DataMember]
		public int BackupType { get; set; }
		[DataMember]
		public int CountFiles { get; set; }
		[DataMember]
		public int CountMegaBytes { get; set; }
		[DataMember]
		public int DbId { get; set; }
		[DataMember]
		public int Id { get; set; }
		[DataMember]
		public int JobId { get; set; }
		[DataMember]
		public string JobName { get; set; }
		[DataMember]
		public string MachineName { get; set; }
		[DataMember]
		public int Result { get; set; }
		[DataMember]
		public string ServerArchivePath { get; set; }
		[DataMember]
		public string Summary { get; set; }
		[DataMember]
		public Contracts.Tenant.TenantContract Tenant { get; set; }
		[DataMember]
		public DateTime? TimeStampBackupReady { get; set; }
	}
}
