using System.Runtime.Serialization;
using System.Diagnostics;
using System.Xml.Serialization;
using OsType = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node.OsType;

using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
	/// <summary>
	/// Odpowiedzialny za pobieranie wszystkich wymaganych danych z tablicy NetGroup dotyczących obszaru Panelu Zarządzania
	/// [m.in. przechowuje nazwę serwera do jakiego jest przypisany]
	/// </summary>
	[DataContract]
	[DebuggerDisplay("Name: {Name}, NodeType: {Type}")]
	public class ClientTreeItem : IDeepCloneable<ClientTreeItem>
	{
		[DataMember]
		public int ID { get; set; }

		/// <summary>
		/// Tylko dla węzłów Active Directory - to jest identyfikator wykorzystany do połączenia z AD
		/// </summary>
		[DataMember]
		public long? LongID { get; set; }

		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public bool IsInActiveDirectory { get; set; }

		[DataMember]
		public bool Authorized { get; set; }

		/// <summary>
		/// Name with the comment in brackets when Comment is not empty, for example "PC1 (office)".
		/// Otherwise it is just Name. It is rebuilt on each read and not serialized.
		/// </summary>
		[XmlIgnore]
		[IgnoreDataMember]
		public string DisplayName
		{
			get
			{
				return Name + (!string.IsNullOrEmpty(Comment) ? " (" + Comment + ")" : string.Empty);
			}
		}

		[DataMember]
		public string ServerName { get; set; }

		/// <summary>
		/// Przechowuje ewentualny komentarz do klienta
		/// </summary>
		[DataMember]
		public string Comment { get; set; }

		/// <summary>
		/// Przechowuje identyfikator rodzica. Co prawda wyciągamy tutaj wszystkie informacje o danym węźle jak i jego rodzicu, dzieci itp,
		/// ale niektóre przypadki nadal wymagają identyfikatora (np. do wykonywania kwerend w DatabaseManager. Stąd tutaj mamy ten parametr
		/// </summary>
		[DataMember]
		public int ParentID { get; set; }

		[DataMember]
		public TabNetgroup.NetgroupType Type { get; set; }

		/// <summary>
		/// Only meaningful/actual if the node is a subnet... If there is no value stored, an empty string should be assumed.
		/// </summary>
		[DataMember]
		public string SubnetMms { get; set; }

		[DataMember]
		public RemoteScanServerInfo RemoteScanServer { get; set; }

		[DataMember]
		public long? TenantId { get; set; }

		/// <summary>
		/// Rzeczywista zdolność klienta - wariant Beast.
		/// Dodatkowy warunek potrzebny dla uzyskania odpowiedniej funkcjonalności.
		/// </summary>
		[DataMember]
		public bool HasBeastCapability { get; set; }

		[DataMember]
		public TabNetgroup.BatteryStatus BatteryStatus { get; set; }

		#region version/platform info

		/// <summary> 
		///  Platform type
		/// </summary>
		[DataMember]
		public int PlatformId { get; set; }

		/// <summary> 
		///  TSystemInfo.szOsMajorVersion
		/// </summary>
		[DataMember]
		public int OsMajorVersion { get; set; }

		/// <summary> 
		///  TSystemInfo.szOsMinorVersion
		/// </summary>
		[DataMember]
		public int OsMinorVersion { get; set; }

		/// <summary> 
		///  TSystemInfo.wProductType
		/// </summary>
		[DataMember]
		public int OsProductType { get; set; }

		/// <summary> 
		///  TSystemInfo.wSuiteMask
		/// </summary>
		[DataMember]
		public int OsSuiteMask { get; set; }

		/// <summary> 
		///  TSystemInfo.szOsBuildNumer
		/// </summary>
		[DataMember]
		public string OsBuildNumber { get; set; }

		/// <summary>
		/// Worked out on each read from the six version fields, so it always matches them and needs
		/// no serializing.
		/// </summary>
		[XmlIgnore]
		[IgnoreDataMember]
		public OsType OsType
		{
			get
			{
				return OsHelper.GetOsVersion(
					PlatformId,
					OsMajorVersion,
					OsMinorVersion,
					OsProductType,
					OsSuiteMask,
					OsBuildNumber
					);
			}
		}
		#endregion

		#region Root Objects
		/// <summary>
		/// Each read returns a new IDParam built from ServerName and ID.
		/// </summary>
		[XmlIgnore]
		[IgnoreDataMember]
		public IDParam IDParam
		{
			get
			{
				return new IDParam(ServerName, ID);
			}
		}

		[XmlIgnore]
		[IgnoreDataMember]
		public NameParam NameParam
		{
			get
			{
				return new NameParam(ServerName, Name);
			}
		}

		/// <summary>
		/// Pairs ParentID with this node's own ServerName, so the parent is addressed on the same
		/// server as the child.
		/// </summary>
		[XmlIgnore]
		[IgnoreDataMember]
		public IDParam ParentIdParam
		{
			get
			{
				return new IDParam(ServerName, ParentID);
			}
		}
		#endregion

		#region ICloneable<ClientTreeItem> Members

		/// <summary>
		/// Copies every stored field. RemoteScanServer is deep-cloned, and null stays null. The
		/// other fields are values or immutable strings, and the computed members follow from them.
		/// A new field must also be added here, or clones will lose it.
		/// </summary>
		public ClientTreeItem DeepClone()
		{
			return new ClientTreeItem
			{
				ID = ID,
				Name = Name,
				Comment = Comment,
				ParentID = ParentID,
				Type = Type,
				SubnetMms = SubnetMms,
				ServerName = ServerName,
				LongID = LongID,
				Authorized = Authorized,
				IsInActiveDirectory = IsInActiveDirectory,
				RemoteScanServer = RemoteScanServer?.DeepClone(),
				TenantId = TenantId,
				HasBeastCapability = HasBeastCapability,
				OsProductType = OsProductType,
				BatteryStatus = BatteryStatus,
				OsBuildNumber = OsBuildNumber,
				OsMajorVersion = OsMajorVersion,
				OsMinorVersion = OsMinorVersion,
				OsSuiteMask = OsSuiteMask,
				PlatformId = PlatformId
			};
		}

		#endregion
	}
}
