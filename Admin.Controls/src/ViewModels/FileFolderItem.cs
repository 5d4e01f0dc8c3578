/*
 * Plain data for one entry in a file or folder picker: its kind, root and subfolder flags, display
 * name and full name. ToString returns the display name.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    public sealed class FileFolderItem
    {
        public bool HasSubFolder { get; set; }
        public bool IsRoot { get; set; }
        public FileFolderType Type { get; set; }
        public string ScreenName { get; set; }
        public string FullFileName { get; set; }
        #region public methods
        public override string ToString()
        {
            return ScreenName;
        }
        #endregion
    }
}
