using System.Diagnostics;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Helpers
{
    /// <summary>
    /// Opens web links in the default browser.
    /// </summary>
    public static class NavigationHelper
    {
        /// <summary>
        /// An empty url opens nothing. A failure to start the browser is ignored, as in the
        /// dialogs' own link handlers.
        /// </summary>
        public static void Navigate(string url)
        {
            if (string.IsNullOrWhiteSpace(url))
                return;

            try
            {
                using (Process.Start(new ProcessStartInfo(url)))
                { }
            }
            catch
            {
            }
        }
    }
}
