/*
 * A serializable report row. It identifies its source by ServerName combined with either ID or
 * MachineName. IDParam and NameParam build these composite keys on first read and cache them in
 * fields that are not serialized. The copy constructor copies every data member but not the
 * caches, so a copy builds its own keys.
 */
using System;
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabReport;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report
{
	[DataContract]
	public class ReportItem
	{
		#region properties

		[DataMember]
		public int ID { get; set; }

		[DataMember]
		public string ServerName { get; set; }

		[DataMember]
		public SpamLevel? SpamLevel { get; set; }

		[DataMember]
		public string MachineName { get; set; }
		[DataMember]
		public int NetgroupId { get; set; }

		/// <summary>
		/// Nullable caches for the IDParam and NameParam structs. Null means the key has not been
		/// built yet. Once built, a key is never rebuilt, so ServerName, ID and MachineName should
		/// be set before either key is read.
		/// </summary>
		private IDParam? _idParam;
		private NameParam? _nameParam;
		/// <summary>
		/// ServerName + ID
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		[IgnoreDataMember]
		public IDParam IDParam => _idParam ?? (_idParam = new IDParam(ServerName, ID)).Value;

		/// <summary>
		/// ServerName + MachineName
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		[IgnoreDataMember]
		public NameParam NameParam => _nameParam ?? (_nameParam = new NameParam(ServerName, MachineName)).Value;

		
		[DataMember]
		public DateTime? Date { get; set; }

		[DataMember]
		public string FileName { get; set; }

		[DataMember]
		public string VirusName { get; set; }

		[DataMember]
		public string MachineNameAlias { get; set; }
		
		[DataMember]
		public Sender Sender { get; set; }

		[DataMember]
		public bool HasChildren { get; set; }

		[DataMember]
		public State State { get; set; }
		
		[DataMember]
		public string QuarFile { get; set; }

		[DataMember]
		public bool IsQuarFilePresentOnMms { get; set; }
		
		[DataMember]
		public Error Error { get; set; }

		[DataMember]
		public string ArchiveName { get; set; }
		
		[DataMember]
		public string UserName { get; set; }

		[DataMember]
		public string ExtendedData { get; set; }
		
		[DataMember]
		public int? ParentReportID { get; set; }
		
		[DataMember]
		public bool? IsReportRead { get; set; }
		
		[DataMember]
		public bool IsDependent { get; set; }
		
		[DataMember]
		public string EmailSenderAddress { get; set; }
		
		[DataMember]
		public TenantItem Tenant { get; set; }

		[DataMember]
		public CommentItem Comment { get; set; }

		[DataMember]
		public bool IsUnifiedReport { get; set; }

		#endregion properties

		#region constructor

		public ReportItem()
		{
			// Stamps the creation time in local time.
			this.Date = DateTime.Now;
		}

		/// <summary>
		/// This constructor does not chain to the parameterless one. With a null source, Date stays
		/// null and every other member keeps its default.
		/// </summary>
		public ReportItem(ReportItem other)
		{
			if (other != null)
			{
				this.ID               = other.ID;				
				this.ServerName       = other.ServerName;
				this.MachineName      = other.MachineName;
				this.ArchiveName      = other.ArchiveName;
				this.Date             = other.Date;
				this.Error            = other.Error;
				this.ExtendedData     = other.ExtendedData;
				this.FileName         = other.FileName;
				this.IsReportRead     = other.IsReportRead;
				this.QuarFile         = other.QuarFile;
				this.Sender           = other.Sender;
				this.State            = other.State;
				this.UserName         = other.UserName;
				this.IsDependent      = other.IsDependent;
				this.VirusName        = other.VirusName;
				this.ParentReportID   = other.ParentReportID;
				this.EmailSenderAddress = other.EmailSenderAddress;
				this.SpamLevel        = other.SpamLevel; 
				this.NetgroupId		  = other.NetgroupId;
				this.Tenant           = other.Tenant; 
				this.Comment		  = other.Comment;
				this.IsUnifiedReport   = other.IsUnifiedReport;
				this.MachineNameAlias = other.MachineNameAlias;
				this.HasChildren      = other.HasChildren;
				this.IsQuarFilePresentOnMms = other.IsQuarFilePresentOnMms;
			}
		}
		#endregion constructor
	}
}
