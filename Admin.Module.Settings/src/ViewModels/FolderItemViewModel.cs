/*
 * Presents one FolderItem to the view. The read-only properties read straight from the wrapped
 * item, and Deleted is the only writable flag, written through to the item.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings.ViewModels
{
    /// <summary>
    /// Wraps one background scan folder; edits pass through to the wrapped FolderItem.
    /// </summary>
    public class FolderItemViewModel : ViewModelBase
    {
        public FolderItem FolderItem { get; private set; }

        public string Folder => FolderItem.Folder;

        public bool IsUndef => FolderItem.IsUndef;

        public bool Added => FolderItem.Added;

        public bool Deleted
        {
            get => FolderItem.Deleted;
            set
            {
                // PropertyChanged is raised only on a real change, so setting the same value twice
                // notifies nothing and leaves the item's Deleted flag untouched.
                if (FolderItem.Deleted != value)
                {
                    FolderItem.Deleted = value;
                    NotifyPropertyChanged(nameof(Deleted));
                }
            }
        }

        public FolderItemViewModel(FolderItem item)
        {
            FolderItem = item;
        }
    }
}
