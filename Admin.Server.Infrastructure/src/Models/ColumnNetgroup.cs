/*
 * Numbers 86 names from ID (0) to MetaRowGuid (92). Explicit values at ACPowerStatus, Name,
 * ADClientInstallLanguage, DistributionID and CpuSse leave 19, 65, 67, 68, 70, 71 and 73 without a
 * name. Each run between them counts up by one, so inserting a member moves the later members of
 * its run. A shifted member can reach the next explicit value and share it, which C# allows
 * without error.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;

    [Serializable]
    public enum ColumnNetgroup
    {
        ID,
        MachineName,
        ParentID,
        Flags,
        Node,
        PlatformID,
        Type,
        Comment,
        OSVMajor,
        OSVMinor,
        SPackMajor,
        SPackMinor,
        SPackInfo,
        OSProductType,
        OSSuiteMask,
        OSFlags,
        SubnetMms,
        guid,
        credentials,
        /// <summary>
        /// credentials is 18, so the jump to 20 leaves 19 unnamed; BatteryStatus follows at 21.
        /// </summary>
        ACPowerStatus = 20,
        BatteryStatus,
        Domain,
        NICName,
        MACAddr,
        IPv4,
        IPv6,
        SubnetMask,
        DefaultGateway,
        DHCPSrv,
        PrimaryWINS,
        SecondaryWINS,
        SPUGroup,
        SPUState,
        PreferedDNS,
        MemoryMB,
        SysDiskFreeMB,
        AllDisksFreeMB,
        SysDiskFreeMBStatistic,
        AllDisksFreeMBStatistic,
        CpuIdentifier,
        CpuName,
        CpuVendor,
        CpuSpeedMhz,
        BoardManufacturer,
        BoardProduct,
        BoardVersion,
        BiosVendor,
        BiosReleaseDate,
        BiosVersion,
        BiosMajorRelease,
        BiosMinorRelease,
        SystemFamily,
        SystemManufacturer,
        SystemProductName,
        SystemSKU,
        SystemVersion,
        ADClientInstallState,
        ADClientInstallAttempts,
        ADClientNextInstallDateUtc,
        ADClientInstallUsername,
        ADClientInstallPassword,
        IpAddressIsVersion6,
        IPv6Prefix,
        DotNetVersion,
        /// <summary>
        /// DotNetVersion is 64, so 65 is unnamed; ADClientInstallLanguage then skips 67 and 68.
        /// </summary>
        Name = 66,
        ADClientInstallLanguage = 69,
        DistributionID = 72,
        /// <summary>
        /// DistributionID is 72, so 73 is skipped; CpuSse through TenantId run from 74 to 86, and
        /// the Meta names from 87 to 92.
        /// </summary>
        CpuSse = 74,
        CpuSse2,
        CpuSse3,
        CpuAvx,
        Hypervisor,
        Language,
        Platform,
        DotNetClientProfile,
        CpuCores,
        PublicIp,
        LastActiveUser,
        NetgroupType,
        TenantId,
        MetaRowversion,
        MetaUpdateTimestamp,
        MetaUpdateId,
        MetaCreateTimestamp,
        MetaCreateId,
        MetaRowGuid
    }
}
