using System;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Install
{
    /// <summary>
    /// The install package.
    /// </summary>
    [DataContract(Namespace = "http://contracts.example/mms")]
    public sealed class InstallPackage
    {
        /// <summary>
        /// Gets or sets the PackageId.
        /// </summary>
        [DataMember]
        public System.Guid? PackageId { get; set; }
        /// <summary>
        /// Gets or sets the CreationDate.
        /// </summary>
        [DataMember]
        public DateTime? CreationDate { get; set; }
        /// <summary>
        /// Gets or sets the DownloadLink.
        /// </summary>
        [DataMember]
        public string DownloadLink { get; set; }
        /// <summary>
        /// Gets or sets the FileName.
        /// </summary>
        [DataMember]
        public string FileName { get; set; }
        /// <summary>
        /// Gets or sets the ExpirationDate.
        /// </summary>
        [DataMember]
        public DateTime? ExpirationDate { get; set; }
        /// <summary>
        /// Gets or sets the FileSizeBytes.
        /// </summary>
        [DataMember]
        public long? FileSizeBytes { get; set; }
        /// <summary>
        /// Gets or sets the InstallPackageType.
        /// </summary>
        [DataMember]
        public int InstallPackageType { get; set; }
        /// <summary>
        /// Gets or sets the Language.
        /// </summary>
        [DataMember]
        public string Language { get; set; }
        /// <summary>
        /// Gets or sets the LocalizedTargetNodeGroup.
        /// </summary>
        [DataMember]
        public string LocalizedTargetNodeGroup { get; set; }
        /// <summary>
        /// Gets or sets the Port.
        /// </summary>
        [DataMember]
        public uint? Port { get; set; }
        /// <summary>
        /// Gets or sets the RemoteScanServerName.
        /// </summary>
        [DataMember]
        public string RemoteScanServerName { get; set; }
        /// <summary>
        /// Gets or sets the Sha256.
        /// </summary>
        [DataMember]
        public string Sha256 { get; set; }
        /// <summary>
        /// Gets or sets the TargetNodeGroup.
        /// </summary>
        [DataMember]
        public string TargetNodeGroup { get; set; }
        /// <summary>
        /// Gets or sets the TenantId.
        /// </summary>
        [DataMember]
        public long? TenantId { get; set; }
        /// <summary>
        /// Gets or sets the SelectedHostAddress.
        /// </summary>
        [DataMember]
        public string SelectedHostAddress { get; set; }
        /// <summary>
        /// Gets or sets the IsCreated.
        /// </summary>
        [DataMember]
        public bool IsCreated { get; set; }
        /// <summary>
        /// Gets or sets the IsExpired.
        /// </summary>
        [DataMember]
        public bool IsExpired { get; set; }
    }
}
