/*
 * Supplies fixed telemetry identifiers as static get-only properties. Each value is created once,
 * when the type is initialized, so every read returns the same Guid or object. The values come in
 * pairs for either-or outcomes, such as normal or master admin and the same host or a different
 * one. Admin exposes the nested tab identifiers from AdminTabGuids.
 */
using System;
using AdminTabGuids = Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Telemetry.AdminTabGuids;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Telemetry
{
    public class TelemetryGuids
    {
        public TelemetryGuids() { }

        public static Guid AdminStarted { get; } = new Guid("4E895C3A-9CDE-4B1B-8D3E-23D787F7E40E");
        public static Guid MasterAdminStarted { get; } = new Guid("D67F3DAB-4055-4577-822C-34BDD4227809");

        public static Guid AdminStartedFromLauncher { get; } = new Guid("20164F60-6C29-418A-BF7C-116220D2FFBB");
        public static Guid MasterAdminStartedFromLauncher { get; } = new Guid("2560E526-4C32-4F98-B877-1C52A9D6E040");

        /// <summary>
        /// A single AdminTabs instance is shared by every caller, because it is created once and
        /// has no setter.
        /// </summary>
        public static AdminTabGuids.AdminTabs Admin { get; } = new AdminTabGuids.AdminTabs();

        public static Guid AdminRunOnMmsHost { get; } = new Guid("34AAB829-2E23-4823-B801-6151D66CDDA8");
        public static Guid AdminRunOnDifferentHost { get; } = new Guid("6CAC7120-3567-43C2-89FE-BC5630C41332");

        public static Guid AdminAssociatedWithRdp { get; } = new Guid("26929DF3-F76D-42F8-AE3F-0ABBE28A7830");
        public static Guid AdminNotAssociatedWithRdp { get; } = new Guid("C9C8E9C7-DB2F-4C06-B0CE-06B701A02885");

        public static Guid DoNotShowMiiAgain { get; } = new Guid("B204B9DD-E578-4313-A021-5E585BBB8173");
    }
}
