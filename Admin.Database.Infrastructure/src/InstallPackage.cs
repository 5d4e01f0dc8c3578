/*
 * Install package record on the admin database side, with a mapping in each direction to the
 * server's InstallPackage contract. The instance Convert builds a server contract from these
 * properties, and the static Convert builds a record from a server contract. ServerName is not
 * copied by the instance Convert, so the static Convert takes it as a separate argument. The
 * package type is held as the InstallPackageType enum here and as a plain int in the server
 * contract, so the two methods cast in opposite directions.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public sealed class InstallPackage
    {
        [DataMember]
        public Guid? PackageId { get; set; }

        [DataMember]
        public DateTime? CreationDate { get; set; }

        [DataMember]
        public string DownloadLink { get; set; }

        [DataMember]
        public string FileName { get; set; }

        [DataMember]
        public uint? Port { get; set; }

        [DataMember]
        public string Sha256 { get; set; }

        [DataMember]
        public long? FileSizeBytes { get; set; }

        [DataMember]
        public string TargetNodeGroup { get; set; }

        [DataMember]
        public string LocalizedTargetNodeGroup { get; set; }

        [DataMember]
        public InstallPackageType Type { get; set; }

        [DataMember]
        public string ServerName { get; set; }

        [DataMember]
        public string RemoteScanServerName { get; set; }

        [DataMember]
        public string Language { get; set; }

        [DataMember]
        public DateTime? ExpirationDate { get; set; }

        [DataMember]
        public long? TenantId { get; set; }

        [DataMember]
        public string SelectedHostAddress { get; set; }

        [DataMember]
        public bool IsCreated { get; set; }

        [DataMember]
        public bool IsExpired { get; set; }

        /// <summary>
        /// Copies every property except ServerName into a new server contract; Type is cast to int,
        /// so the enum travels by its numeric value. Nullable fields pass through unchanged, so a
        /// null PackageId or Port stays null.
        /// </summary>
        public Admin.Server.Infrastructure.Contracts.Install.InstallPackage Convert()
        {
            return new Admin.Server.Infrastructure.Contracts.Install.InstallPackage
            {
                PackageId = PackageId,
                Port = Port,
                CreationDate = CreationDate,
                DownloadLink = DownloadLink,
                Sha256 = Sha256,
                InstallPackageType = (int)Type,
                FileSizeBytes = FileSizeBytes,
                FileName = FileName,
                TargetNodeGroup = TargetNodeGroup,
                LocalizedTargetNodeGroup = LocalizedTargetNodeGroup,
                RemoteScanServerName = RemoteScanServerName,
                Language = Language,
                ExpirationDate = ExpirationDate,
                IsExpired = IsExpired,
                TenantId = TenantId,
                SelectedHostAddress = SelectedHostAddress,
                IsCreated = IsCreated,
            };
        }

        /// <summary>
        /// Builds a record from a server contract and stamps it with serverName. Casting the int
        /// back to InstallPackageType never throws, so a number with no matching member becomes an
        /// unnamed enum value. A null other throws NullReferenceException.
        /// </summary>
        public static InstallPackage Convert(Admin.Server.Infrastructure.Contracts.Install.InstallPackage other, string serverName)
        {
            return new InstallPackage
            {
                PackageId = other.PackageId,
                ServerName = serverName,
                Type = (InstallPackageType)other.InstallPackageType,
                Port = other.Port,
                CreationDate = other.CreationDate,
                DownloadLink = other.DownloadLink,
                Sha256 = other.Sha256,
                FileSizeBytes = other.FileSizeBytes,
                FileName = other.FileName,
                TargetNodeGroup = other.TargetNodeGroup,
                LocalizedTargetNodeGroup = other.LocalizedTargetNodeGroup,
                RemoteScanServerName = other.RemoteScanServerName,
                Language = other.Language,
                ExpirationDate = other.ExpirationDate,
                IsExpired = other.IsExpired,
                TenantId = other.TenantId,
                SelectedHostAddress = other.SelectedHostAddress,
                IsCreated = other.IsCreated,
            };
        }
    }
}
