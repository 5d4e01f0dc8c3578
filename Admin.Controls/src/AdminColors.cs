using System.Windows.Media;

namespace Dalnolio.AntiVirus.Business.Admin.Controls
{
    /// <summary>
    /// Contains all colors and brushes used by the admin
    /// </summary>
    public static class AdminColors
    {
        /// <summary>
        /// The brushes are built once and shared by every user. They are not frozen here, so they
        /// stay bound to the thread that runs this constructor. Any change to one shows everywhere
        /// it is used.
        /// </summary>
        static AdminColors()
        {
            Online = new SolidColorBrush(Color.FromRgb(121, 208, 136));
            Offline = new SolidColorBrush(Color.FromRgb(0, 97, 47));
            NotAuthorized = new SolidColorBrush(Color.FromRgb(255, 25, 0));
            SyncProblems = new SolidColorBrush(Color.FromRgb(207, 0, 15));
        }

        /// <summary>
        /// Brush for online status
        /// </summary>
        public static readonly Brush Online;

        /// <summary>
        /// Brush for offline status
        /// </summary>
        public static readonly Brush Offline;

        /// <summary>
        /// Brush for not authorized status
        /// </summary>
        public static readonly Brush NotAuthorized;

        /// <summary>
        /// Brush for UI controls that are displayed during a period of synchronication issues
        /// </summary>
        public static readonly Brush SyncProblems;
    }
}
