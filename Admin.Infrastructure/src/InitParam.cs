namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure
{
    /// <summary>
    /// Startup options for the admin console. All flags start as false and SettingsPath as null
    /// unless the caller sets them, and that includes CreateWindow.
    /// </summary>
    public sealed class InitParam
    {
        /// <summary>
        /// if set, test data will automatically be inserted into database (for internal purpose).
        /// </summary>
        public bool UseTestLinks { get; set; }

        /// <summary>
        /// if set, applied settings will automatically be clicked and loaded (for internal purpose).
        /// </summary>
        public bool AutoLoadGrids { get; set; }

        public bool ActivateDemoMode { get; set; }

        /// <summary>
        /// set with true to run internal rendering test without rendermode from app settings
        /// </summary>
        public bool DefaultRenderMode { get; set; }

        /// <summary>
        /// set with false to avoid window.show (unit tests)
        /// </summary>
        public bool CreateWindow { get; set; }

        /// <summary>
        /// Set settings file location, e.g. for use with remote admin (gup.exe)
        /// </summary>
        public string SettingsPath { get; set; }
    }
}
