/*
 * Snapshot of the management server returned by the legacy admin service: versions, language
 * settings, feature flags, statistics and network addresses. Every data member has an explicit
 * Order from 1 to 27, with 19 unused. The wire order therefore follows those numbers, not the
 * declaration order. ExtensionData keeps any elements this contract does not declare.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.LegacyAdminService
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class GetMmsInfoResult : IExtensibleDataObject
    {
        #region Public Properties

        [DataMember(Order = 14, Name = "AdminTitle")]
        public string AdminTitle { get; set; }

        [DataMember(Order = 13, Name = "AdminUpdateVersion")]
        public string AdminUpdateVersion { get; set; }

        [DataMember(Order = 12, Name = "Capabilities")]
        public int Capabilities { get; set; }

        [DataMember(Order = 7, Name = "CheckFeatureLanguageCode")]
        public bool CheckFeatureLanguageCode { get; set; }

        [DataMember(Order = 6, Name = "ClientUpdateVersion")]
        public string ClientUpdateVersion { get; set; }

        [DataMember(Order = 17, Name = "CryptedUrlFriendlyUpdateLogin")]
        public string CryptedUrlFriendlyUpdateLogin { get; set; }

        [DataMember(Order = 27, Name = "CurrentMmsGuid")]
        public string CurrentMmsGuid { get; set; }

        [DataMember(Order = 10, Name = "DevStage")]
        public string DevStage { get; set; }

        [DataMember(Order = 2, Name = "DisplayLicenseLimit")]
        public bool DisplayLicenseLimit { get; set; }

        /// <summary>
        /// Not a data member. It holds unknown elements so they survive a round trip, and
        /// Browsable(false) hides it from property grids.
        /// </summary>
        [Browsable(false)]
        public ExtensionDataObject ExtensionData { get; set; }

        [DataMember(Order = 20, Name = "HasLoginHostedManagedServiceFlag")]
        public bool HasLoginHostedManagedServiceFlag { get; set; }

        /// <summary>
        /// A nullable bool, so it has three states (true, false, or null when absent), unlike the
        /// plain bool flags around it.
        /// </summary>
        [DataMember(Order = 18, Name = "HasSubnetAutoUpdateDisabled")]
        public bool? HasSubnetAutoUpdateDisabled { get; set; }

        /// <summary>
        /// If the element is omitted on the wire this is null, not an empty list.
        /// </summary>
        [DataMember(Order = 16, Name = "InstalledLanguages")]
        public List<string> InstalledLanguages { get; set; }

        [DataMember(Order = 9, Name = "IsExchangeVersion")]
        public bool IsExchangeVersion { get; set; }

        [DataMember(Order = 5, Name = "IsHomeServer")]
        public bool IsHomeServer { get; set; }

        [DataMember(Order = 4, Name = "IsSecondaryMMS")]
        public bool IsSecondaryMMS { get; set; }

        [DataMember(Order = 8, Name = "LanguageCode")]
        public string LanguageCode { get; set; }

        [DataMember(Order = 23, Name = "MainMmsGuid")]
        public string MainMmsGuid { get; set; }

        [DataMember(Order = 3, Name = "MmsSoftwareUpdateAvailable")]
        public bool MmsSoftwareUpdateAvailable { get; set; }

        /// <summary>
        /// Nested MmsStatisticsDto, itself extensible; it stays null if the sender omits it.
        /// </summary>
        [DataMember(Order = 22, Name = "MmsStatistics")]
        public MmsStatisticsDto MmsStatistics { get; set; }

        [DataMember(Order = 11, Name = "MmsVersion")]
        public string MmsVersion { get; set; }

        /// <summary>
        /// Typed as System.Version rather than as a string like MmsVersion, and left null when the
        /// element is absent.
        /// </summary>
        [DataMember(Order = 26, Name = "UpdateMmsVersion")]
        public Version UpdateMmsVersion { get; set; }

        [DataMember(Order = 15, Name = "QueryPageSize")]
        public int QueryPageSize { get; set; }

        [DataMember(Order = 21, Name = "ShowLastActiveUser")]
        public bool ShowLastActiveUser { get; set; }

        [DataMember(Order = 1, Name = "SingleEngineVersion")]
        public bool SingleEngineVersion { get; set; }

        /// <summary>
        /// The wire name here and on IsAzureEnvironment is the Name argument exactly as written,
        /// trailing space included, so a peer must match that string and not the property name.
        /// </summary>
        [DataMember(Order = 24, Name = "MmsNetworkAddresses ")]
        public string[] MmsNetworkAddresses { get; set; }

        [DataMember(Order = 25, Name = "IsAzureEnvironment ")]
        public bool IsAzureEnvironment { get; set; }
        #endregion
    }
}
