/*
 * Fixed GUIDs that identify sections and tabs of the admin interface. AdminTabs is the root:
 * sections with a single page get a Guid property directly, while sections with several tabs get a
 * nested object holding one Guid per tab. Every property is get-only and set from a literal, so
 * values never change and any two instances return equal GUIDs, though each instance creates its
 * own nested objects.
 */
using System;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Telemetry.AdminTabGuids
{
    /// <summary>
    /// Root of the tree; a tab is reached through its section, for example Clients.Overview or
    /// Update.Rollback.
    /// </summary>
    public class AdminTabs
    {
        /// <summary>
        /// Each literal is the lasting identifier of its page; changing one means it no longer
        /// equals any stored or compared copy of the old GUID.
        /// </summary>
        public Guid Dashboard { get; } = new Guid("6659E89C-983F-4BBB-878D-FD0759339130");

        /// <summary>
        /// The nested groups are created once, when the AdminTabs instance is constructed.
        /// </summary>
        public ClientsTabs Clients { get; } = new ClientsTabs();

        public PolicyManagerTabs PolicyManager { get; } = new PolicyManagerTabs();

        public PostfixTabs Postfix { get; } = new PostfixTabs();

        public ClientSettingsTabs ClientSettings { get; } = new ClientSettingsTabs();

        public ServerSettingsTabs ServerSettings { get; } = new ServerSettingsTabs();

        public ServerTabs Server { get; } = new ServerTabs();

        public UpdateTabs Update { get; } = new UpdateTabs();

        public LogsTabs Logs { get; } = new LogsTabs();

        public PatchManagerTabs PatchManager { get; } = new PatchManagerTabs();

        public StatisticsTabs Statistics { get; } = new StatisticsTabs();

        public AndroidSettingsTabs AndroidSettings { get; } = new AndroidSettingsTabs();

        public FirewallTabs Firewall { get; } = new FirewallTabs();

        public ExchangeSettingsTabs ExchangeSettings { get; } = new ExchangeSettingsTabs();

        /// <summary>
        /// Squid, Tasks, ReportManager and LicenseManagement are single pages with one GUID each,
        /// like Dashboard.
        /// </summary>
        public Guid Squid { get; } = new Guid("F4D413CC-D8F5-4809-8085-256484C1DD3F");
        public Guid Tasks { get; } = new Guid("686A3E1C-8897-4462-8B51-173CCAE64303");
        public Guid ReportManager { get; } = new Guid("4C8133B6-D30F-41DF-9EA2-A29DB610CDB7");

        public Guid LicenseManagement { get; } = new Guid("A9091CB8-3EB7-404B-8B20-8327C9995A50");

    }

    /// <summary>
    /// Each class below follows the same pattern: one get-only Guid per tab, set from a literal,
    /// with no other members. A section with only one tab still gets its own class, so the access
    /// path stays section then tab.
    /// </summary>
    public class AndroidSettingsTabs
    {
        public Guid Common { get; } = new Guid("42A7FFC1-DC08-4075-9D19-A4CAC4E4FC10");
    }

    /// <summary>
    /// Tabs of the client settings section; the properties are independent, so their order carries
    /// no meaning.
    /// </summary>
    public class ClientSettingsTabs
    {
        public Guid Common { get; } = new Guid("78349D88-7745-4FCC-9823-2168D3598461");
        public Guid Monitor { get; } = new Guid("62C1C88B-3599-496F-A480-8048B6505E9B");

        public Guid Email { get; } = new Guid("FC0D876F-1C6A-43CF-AF23-D7B26F7A855E");

        public Guid Web { get; } = new Guid("407FD2FC-718A-40D9-B37B-3386EC607D31");


        public Guid AntiSpam { get; } = new Guid("EACCC7B8-507A-4E32-81A0-1B14F89DAC0C");
    }

    public class ClientsTabs
    {
        public Guid Overview { get; } = new Guid("3A5AE609-507D-4CBC-90DF-A8EB53107234");

        public Guid Software { get; } = new Guid("C3F42DEB-14DB-48CC-B3F2-F2C12B2FC3C9");

        public Guid Hardware { get; } = new Guid("589D8B53-A34B-49D2-A19E-F2712C029336");

        public Guid Messages { get; } = new Guid("60C3B1EC-3617-4FD5-9590-7D447C546283");
    }

    /// <summary>
    /// Shares the tab names Common and AntiSpam with PostfixTabs, and AntiSpam with
    /// ClientSettingsTabs, but every class has its own literals, so the same name in two sections
    /// never compares equal.
    /// </summary>
    public class ExchangeSettingsTabs
    {
        public Guid Common { get; } = new Guid("9792F091-D9FB-4F99-8E85-8102B4E79D1B");

        public Guid AntiSpam { get; } = new Guid("80B2727B-5361-4F84-87C7-80B584E7F1FC");
    }

    public class FirewallTabs
    {
        public Guid Overview { get; } = new Guid("E8DF3A17-C313-4805-B29F-2A52DE03DFE8");

        public Guid Rulesets { get; } = new Guid("BCBC55E1-F513-480D-8F02-AEDE405D80EA");
    }

    /// <summary>
    /// Security event and infrastructure log tabs; these are separate from ServerTabs.Logs, which
    /// has its own GUID.
    /// </summary>
    public class LogsTabs
    {
        public Guid SecurityEvents { get; } = new Guid("D8A23229-C0F0-407B-9D86-C5A67E1D57F0");

        public Guid Infrastucturelogs { get; } = new Guid("42DF45EC-F091-4873-8039-59D402A695BE");
    }

    /// <summary>
    /// Its Overview GUID differs from the Overview tabs of clients, firewall and server.
    /// </summary>
    public class PatchManagerTabs
    {
        public Guid Settings { get; } = new Guid("C86798B1-4269-488D-AAFA-A012FF7C5790");

        public Guid Patches { get; } = new Guid("8472DE22-4B7C-45A5-B2C4-CAF286A1E996");

        public Guid Overview { get; } = new Guid("08F6B468-F9D9-49CA-B145-6A6DEBF21AA0");
    }

    public class PolicyManagerTabs
    {
        public Guid AppControl { get; } = new Guid("4361894D-128C-4B66-A200-F890AE25BAE3");

        public Guid DeviceControl { get; } = new Guid("791E65ED-0CBA-4DB4-BFAB-CCE1CF3061EC");

        public Guid WebContentControl { get; } = new Guid("244D9C34-F896-4D75-828A-C076EAEC3E60");

        public Guid InternetUsageTime { get; } = new Guid("FA9FF94C-F249-41B6-B92F-CE0D942D7BC1");
    }

    public class PostfixTabs
    {
        public Guid Common { get; } = new Guid("6F539847-0260-43AE-9915-35263B590A27");

        public Guid AntiSpam { get; } = new Guid("768DD9C9-343E-4092-BA84-0BB1E8BE9344");
    }

    /// <summary>
    /// Server section tabs, each separate from same-named tabs in other sections.
    /// </summary>
    public class ServerTabs
    {
        public Guid Overview { get; } = new Guid("B39A2F8A-E236-4217-B2A6-CE7688F532F0");

        public Guid UserManagement { get; } = new Guid("E8C476E5-5C40-4022-B1D9-7A8DE3137FB1");

        public Guid Logs { get; } = new Guid("50F1BC82-0B0F-4152-AFD3-42EDA00FCE47");

        public Guid TenantManagement { get; } = new Guid("E6FD7BAE-BE5E-4BA7-9323-B6626FC0A332");
    }

    public class ServerSettingsTabs
    {
        public Guid CleanUp { get; } = new Guid("04A71A71-6495-44DA-80C0-D0D0FD967C55");

        public Guid Sync { get; } = new Guid("B109AF7C-E839-4252-98FE-C2BA9E261A82");

        public Guid Backup { get; } = new Guid("031BE2A6-355E-4B27-9DB0-EFB238AF0DEC");

        public Guid Alert { get; } = new Guid("95428163-858A-4F7F-B8BF-FF0CA1A815E0");
    }

    /// <summary>
    /// Clients here is a single Guid, unlike AdminTabs.Clients, which is a ClientsTabs object.
    /// </summary>
    public class StatisticsTabs
    {
        public Guid Clients { get; } = new Guid("6281FEDC-CABE-4A11-93EC-C04BDBFD22E7");
        public Guid VirusHitlist { get; } = new Guid("CA57CEFB-7281-437F-8F8F-97085C9DA86D");
        public Guid SenderHitlist { get; } = new Guid("FA0B2929-47A6-4F23-8F0B-B655EFBCC3C5");
        public Guid ClientHitlist { get; } = new Guid("89A30C68-F286-4B82-A17B-6BAB004FFE35");
    }

    /// <summary>
    /// Six update tabs, each with its own GUID.
    /// </summary>
    public class UpdateTabs
    {
        public Guid StepwiseProgramUpdates { get; } = new Guid("26961727-EC29-4B41-BDB8-BE15E4508A37");

        public Guid SignatureFilesUpdates { get; } = new Guid("CF0FFA54-C4D0-421D-9D21-5F17C7BA21D1");

        public Guid ApplicationFilesUpdate { get; } = new Guid("E012D2EC-AFB3-43AF-B376-84F62079739A");

        public Guid LoginData { get; } = new Guid("73FA9C7D-B180-4408-93B4-962F74F6B1BB");

        public Guid Rollback { get; } = new Guid("F44D66C0-3E00-4894-AA7D-DE33E3461D7F");
        
        
        public Guid UpdateServerSettings { get; } = new Guid("4E88B8DB-4A22-442A-8F25-4D5660629AE2");
    }
}
