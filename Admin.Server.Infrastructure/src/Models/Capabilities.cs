/*
 * Names each product feature as one bit of an int-backed flags enum, so one value holds any set of
 * features combined with | and tested with &. Alias members below reuse an existing member's bit
 * rather than adding new ones. All and DeadFlagsToDrop are masks: the first sets every bit, the
 * second covers two bits no feature uses.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;

    /// <summary>
    /// Flag values must stay distinct powers of two so members combine with |.
    /// </summary>
    [Serializable]
    [Flags]
    public enum Capabilities
    {
        /// <summary>
        /// -1 sets every bit, including the bits no named member uses.
        /// </summary>
        All = -1,
        /// <summary>
        /// Enum.HasFlag(None) is true for any value, so test features with (value &amp; flag) != 0
        /// rather than against None.
        /// </summary>
        None = 0,
        /// <summary>
        /// 6144 is 0x800 | 0x1000, two bits no named flag uses; value &amp; ~DeadFlagsToDrop clears
        /// them.
        /// </summary>
        DeadFlagsToDrop = 6144,
        Trial = 1,
        AntiVirus = 2,
        Firewall = 4,
        ApplicationControl = 8,
        DeviceControl = 0x10,
        WebContentControl = 0x20,
        AccessControl = 0x40,
        FileBackup = 0x80,
        Exchange = 0x100,
        UpdatePatchMgnt = 0x200,
        AntiSpam = 0x400,
        /// <summary>
        /// Expurgate at 0x2000 skips 0x800 and 0x1000, the two bits held by DeadFlagsToDrop.
        /// </summary>
        Expurgate = 0x2000,
        AntiSpamServer = 0x4000,
        ManagedService = 0x8000,
        Postfix = 0x10000,
        Squid = 0x20000,
        MachineAsset = 0x80000,
        Samba = 0x100000,
        LigthAgent = 0x200000,
        RemoteScanServer = 0x400000,
        DalnoLio365 = 0x800000,
        Migration = 0x1000000,

        // Other names for the members above
        Undefined = None,
        /// <summary>
        /// These aliases share AntiVirus's value 2, so parsing any of them yields 2, and ToString
        /// on 2 may print any one of these names.
        /// </summary>
        ClientsOverview = AntiVirus,
        CoreFeatures = AntiVirus,
        Scanner = AntiVirus,
        Client = AntiVirus,
        MMS = AntiVirus,
        Server_AppControl = ApplicationControl,
        Changed = ApplicationControl,
        Integrity = ApplicationControl,
        Uac = ApplicationControl,
        Lock = DeviceControl,
        Web = WebContentControl,
        InternetGuard = AccessControl,
        /// <summary>
        /// PolicyManager is 8|0x10|0x20|0x40 = 0x78, so HasFlag(PolicyManager) needs all four bits,
        /// while (value &amp; PolicyManager) != 0 matches any one.
        /// </summary>
        PolicyManager = ApplicationControl | DeviceControl | WebContentControl | AccessControl,
        Policy = PolicyManager,
        EndPoint = PolicyManager,
        Backup = FileBackup,
        FileserverAgent = FileBackup,
        UsesXmlConfig = FileBackup,
        ExchangeSettings = Exchange,
        ExchangeScan = Exchange,
        ExchangeAddon = Exchange,
        PatchManagement = UpdatePatchMgnt,
        Patch = UpdatePatchMgnt,
        VulnerabilityAndPatchManagement = UpdatePatchMgnt,
        Mail = AntiSpam,
        PostfixSettings = Postfix,
        PostfixDetailRequests = Postfix,
        PostfixAVDetails = Postfix,
        SquidSettings = Squid,
        SquidDetailRequests = Squid,
        /// <summary>
        /// PremiumProxyServices and XdrSupport share Migration's bit, so setting one reads as the
        /// others set too.
        /// </summary>
        PremiumProxyServices = Migration,
        XdrSupport = Migration,

        Lima = 0x40000,
        ExtraOsSupport = Lima,
        Gdmsi6 = 0x2000000,
        Mobile = 0x4000000,
        ManagementOfEncryption = 0x8000000,
        Telemetry = 0x10000000,
        Report = 0x20000000,
        QRep = Report,
        Inst = Report,
        InfectionReport = Report,
        /// <summary>
        /// 0x40000000 is the highest positive bit, and only All sets bit 31, which makes All
        /// negative.
        /// </summary>
        ScheduledServerDeployment = 0x40000000,
    }
}
