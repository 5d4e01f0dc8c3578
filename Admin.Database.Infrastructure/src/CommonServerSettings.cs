/*
 * Per-server state for the admin panel: login access, licence flags, versions, capabilities and
 * the connection result. The constructor starts every instance disconnected with no access, so
 * IsWriteMode stays false until Error becomes Ok and AccessType grants FullAccess or AddClients.
 * Members marked IgnoreDataMember or lacking DataMember, such as Alias and CurrentMmsGuid, are not
 * part of the serialized contract and keep only the value set on this instance.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
	[DataContract]
	public sealed class CommonServerSettings
	{
		[XmlIgnore]
		[IgnoreDataMember]
		public const int DefaultQueryPageSize = 10000;

		[DataMember]
		public bool HasLoginHostedManagedServiceFlag { get; set; }

		[DataMember]
		public string ServerName { get; set; }

		[DataMember]
		public bool ShowLastActiveUser { get; set; }

		[DataMember]
		public TabLogin.Access AccessType { get; set; }

		[DataMember]
		public bool IsSingleEngine { get; set; }

		[DataMember]
		public bool CheckFeatureLanguageCode { get; set; }

		[DataMember]
		public string LanguageCode { get; set; }

		[DataMember]
		public List<string> InstalledLanguages { get; set; }

		[DataMember]
		public string CryptedUrlFriendlyUpdateLogin { get; set; }

		[DataMember]
		public Capabilities Capabilities { get; set; }

		[DataMember]
		public Capabilities TrialCapabilities { get; set; }

		[DataMember]
		public string AdminTitle { get; set; }

		[DataMember]
		public bool HasExchangeServer { get; set; }

		#region MmsName

		[DataMember]
		public bool IsMmsUpdateAvailable { get; set; }

		[DataMember]
		public bool IsSecondaryMms { get; set; }

		[DataMember]
		public bool IsHomeServer { get; set; }

		[DataMember]
		public bool DisplayLicenseLimit { get; set; }

		[DataMember]
		public bool IsValidLicense { get; set; }

		[DataMember]
		public bool IsAllowLicUpload { get; set; }

		[DataMember]
		public string AdminUpdateVersion { get; set; }

		[DataMember]
		public string MmsVersion { get; set; }

		[DataMember]
		public System.Version UpdateMmsVersion { get; set; }

		[DataMember]
		public int QueryPageSize { get; set; }

		[DataMember]
		public string DevStage { get; set; }

		[DataMember]
		public MmsRequestError Error { get; set; }

		[DataMember]
		public int ActiveClients { get; set; }

		[DataMember]
		public int ActiveMobileClients { get; set; }

		/// <summary>
		/// Both conditions are required: a connected server with NoAccess, or a FullAccess login
		/// whose request returned anything other than Ok, is read-only.
		/// </summary>
		[XmlIgnore]
		[IgnoreDataMember]
		public bool IsWriteMode
		{
			get
			{
				return IsConnected &&
							(AccessType == TabLogin.Access.FullAccess || AccessType == TabLogin.Access.AddClients);
			}
		}

		[DataMember]
		public string MainMmsGuid { get; set; }

		// Instancyjnie przechowywany, nigdy nie wysłany
		public string CurrentMmsGuid { get; set; }

		[XmlIgnore]
		[IgnoreDataMember]
		public bool IsConnected
		{
			// Any Error value other than Ok, including the constructor's NotConnected, counts as
			// disconnected.
			get { return Error == MmsRequestError.Ok; }
		}

		[XmlIgnore]
		[IgnoreDataMember]
		public string Alias { get; set; }

		[DataMember]
		public bool IsAzureEnvironment { get; set; }

		[DataMember]
		public string[] MmsNetworkAddresses { get; set; }

		[DataMember]
		public bool? HasSubnetAutoUpdateDisabled { get; set; }

		#endregion

		/// <summary>
		/// Licence validity and upload permission start as true, access starts as NoAccess, Error
		/// as NotConnected, and both capability sets as None.
		/// </summary>
		public CommonServerSettings()
		{
			AccessType = TabLogin.Access.NoAccess;
			IsValidLicense = true;
			IsAllowLicUpload = true;
			Error = MmsRequestError.NotConnected;
			QueryPageSize = DefaultQueryPageSize;
			Capabilities = Capabilities.None;
			TrialCapabilities = Capabilities.None;
		}
	}
}
