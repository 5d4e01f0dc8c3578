/*
 * Builds once per process, in the static constructor, the user-agent string that web requests send
 * to identify the application. The string combines this assembly's major and minor version, the
 * operating system version and bitness, and the file version of the assembly that defines String.
 */
using System;
using System.Diagnostics;
using System.Reflection;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers
{
    /// <summary>
    /// A set of functions that help to obtain information about the current environment.
    /// </summary>
    public static class Env
    {
        /// <summary>
        /// Gets the user agent, with which the current application will identify.
        /// </summary>
        public static String UserAgent { get; private set; }
        /// <summary>
        /// Initializes static members of the <see cref="Env"/> class.
        /// </summary>
        static Env()
        {
            var v = typeof(Env).Assembly.GetName().Version;
            // Uses the file version of the core library, which has four parts, rather than its
            // assembly version.
            var fv = FileVersionInfo.GetVersionInfo(typeof(String).Assembly.Location);
            var dotNet = ".NET CLR " + new Version(fv.FileMajorPart, fv.FileMinorPart, fv.FileBuildPart, fv.FilePrivatePart);
            var os = Environment.OSVersion.Version;
            // This reports the bitness of the operating system, not of the running process.
            var osV = (Environment.Is64BitOperatingSystem ? "x64; " : "x86; ");
            // For example, assembly version 5.2 on OS version 10.0 with 64 bits yields "/5.2
            // (Windows NT 10.0; x64; .NET CLR " followed by the four-part file version and ")".
            UserAgent = "G Data Administrator/" + v.Major + "." + v.Minor + " (Windows NT " + os.Major + "." + os.Minor + "; " + osV + dotNet + ")";
        }
    }
}
