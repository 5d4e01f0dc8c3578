/*
 * Fixed identifiers that the wizard sends to the management service, either as actions through
 * ProcessActionAsync or as telemetry markers through SetTelemetryAsync. Guid parsing ignores case,
 * so the upper-case literals compare equal to their lower-case spelling. Each property returns the
 * same value on every read.
 */
using System;

namespace Dalnolio.AntiVirus.Business.StartUpWizard.Repo
{
    public static class MmsActionGuids
    {
        public static Guid ApplyMonitorSettings { get; } = new Guid("5dcd5e78-7471-45ec-a7ab-41573e8299b7");

        public static Guid SetReminder { get; } = new Guid("4915b2e9-3b0e-4aab-a8ae-a5c892ffff0b");

        public static Guid RemoveReminder { get; } = new Guid("ac96d9d1-7160-4da3-92bb-a3cbd7394593");

        internal static Guid ActivateAllFromWizard { get; } = new Guid("6be7acf8-5826-4dfe-8b40-3f53088c69b2");

        internal static Guid WizardCancelledStart { get; } = new Guid("67ab1d6f-96bf-49e6-a639-ead20e8e814b");

        internal static Guid WizardCancelledLogin { get; } = new Guid("5c2f3f61-9068-47ce-9a29-e366f521c0d3");

        internal static Guid WizardCancelledActivate { get; } = new Guid("F35B9C09-96C7-4D2F-8114-439825F40E4A");

        internal static Guid WizardClosed { get; } = new Guid("08560d7a-9f92-44c2-b9cc-6dc4aa6eba46");

        internal static Guid WizardSilentInstall { get; } = new Guid("1482D366-7064-4DAB-B39A-47E9666F69AD");
    }
}
