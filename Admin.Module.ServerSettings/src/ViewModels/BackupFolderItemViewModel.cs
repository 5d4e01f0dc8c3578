/*
 * Wraps a backup folder item for a list row: each setter writes to the wrapped item only when the
 * value differs and raises a change notification. The three state flags Deleted, Added and IsUndef
 * read as false unless the item holds true. Changing any of them also notifies ImageSource and
 * ImageVisibility, which derive a glyph and its visibility from those flags.
 */
using System.Windows;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.ViewModels
{
    public sealed class BackupFolderItemViewModel : ViewModelBase
    {
        public BackupFolderItem BackupFolderItem
        {
            get
            {
                return _item;
            }
            set
            {
                // Replaces the wrapped item; the other properties read from whichever item is
                // current.
                if (_item != value)
                {
                    _item = value;
                    NotifyPropertyChanged("BackupFolderItem");
                }
            }
        }

        private BackupFolderItem _item;

        public string FolderName
        {
            get
            {
                return _item.FolderName;
            }
            set
            {
                if (_item.FolderName != value)
                {
                    _item.FolderName = value;
                    NotifyPropertyChanged("FolderName");
                }
            }
        }

        public bool IsEnabled
        {
            get
            {
                return _item.IsEnabled;
            }
            set
            {
                if (_item.IsEnabled != value)
                {
                    _item.IsEnabled = value;
                    NotifyPropertyChanged("IsEnabled");
                }
            }
        }

        public bool Deleted
        {
            get
            {
                return _item.Deleted == true;
            }
            set
            {
                if (_item.Deleted != value)
                {
                    _item.Deleted = value;
                    NotifyPropertyChanged("Deleted", "ImageVisibility", "ImageSource");
                }
            }
        }

        public bool Added
        {
            get
            {
                return _item.Added == true;
            }
            set
            {
                if (_item.Added != value)
                {
                    _item.Added = value;
                    NotifyPropertyChanged("Added", "ImageVisibility", "ImageSource");
                }
            }
        }

        public bool IsUndef
        {
            get
            {
                return _item.IsUndef == true;
            }
            set
            {
                if (_item.IsUndef != value)
                {
                    _item.IsUndef = value;
                    NotifyPropertyChanged("IsUndef", "ImageVisibility", "ImageSource");
                }
            }
        }

        public string ImageSource
        {
            get
            {
                // Deleted wins over Added: an item marked both shows the minus glyph. The question
                // glyph is the fallback whenever neither is set, which includes the IsUndef case.
                if (Deleted == true)
                {
                    // The resource value is looked up by key in the application's resources and
                    // returned as its string form.
                    return Application.Current.Resources["Vellenia-Glyph-Minus"].ToString();
                }
                else if (Added == true)
                {
                    return Application.Current.Resources["Vellenia-Glyph-Plus"].ToString();
                }
                return Application.Current.Resources["Vellenia-Glyph-Question"].ToString();
            }
        }

        public Visibility ImageVisibility
        {
            get
            {
                // Visible when any of the three flags is set. An item with none of them hides the
                // glyph, so the fallback question glyph from ImageSource is only seen for IsUndef.
                if ((Deleted == true)
                    || (IsUndef == true)
                    || Added == true)
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }

        public BackupFolderItemViewModel(BackupFolderItem item)
        {
            // The item is held by reference, so edits through this view model change the caller's
            // object.
            _item = item;
        }
    }
}
