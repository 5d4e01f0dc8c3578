/*
 * Wraps an anti-spam list entry for display and writes edits straight into the wrapped
 * AntiSpamListItem. The three state flags Deleted, Added and IsUndef feed two computed properties,
 * a glyph string and its visibility. For that reason every flag setter also raises notifications
 * for ImageSource and ImageVisibility. Without those extra names, the marker would not update when
 * a flag changes.
 */
using System.Windows;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    public class AntiSpamListItemViewModel : ViewModelBase
    {
        #region Properties

        public AntiSpamListItem AntiSpamListItem { get; set; }

        public string Entry
        {
            get
            {
                return AntiSpamListItem.Entry;
            }
            set
            {
                if (AntiSpamListItem.Entry != value)
                {
                    AntiSpamListItem.Entry = value;
                    this.NotifyPropertyChanged("Entry");
                }
            }
        }

        public bool IsUndef
        {
            get
            {
                return AntiSpamListItem.IsUndef;
            }
            set
            {
                if (AntiSpamListItem.IsUndef != value)
                {
                    AntiSpamListItem.IsUndef = value;
                    this.NotifyPropertyChanged("IsUndef", "ImageSource", "ImageVisibility");
                }
            }
        }

        public bool Deleted
        {
            get
            {
                return AntiSpamListItem.Deleted;
            }
            set
            {
                if (AntiSpamListItem.Deleted != value)
                {
                    AntiSpamListItem.Deleted = value;
                    this.NotifyPropertyChanged("Deleted", "ImageSource", "ImageVisibility");
                }
            }
        }

        public bool Added
        {
            get
            {
                return AntiSpamListItem.Added;
            }
            set
            {
                if (AntiSpamListItem.Added != value)
                {
                    AntiSpamListItem.Added = value;
                    this.NotifyPropertyChanged("Added", "ImageSource", "ImageVisibility");
                }
            }
        }

        /// <summary>
        /// Flags are checked in the order Deleted, Added, IsUndef, and the first match wins, so an
        /// item that is both Added and Deleted shows the minus glyph. The glyph is the resource's
        /// ToString value. With no flag set it returns DependencyProperty.UnsetValue, so the
        /// binding falls back to its default.
        /// </summary>
        public object ImageSource
        {
            get
            {
                if (this.Deleted)
                    return Application.Current.Resources["Vellenia-Glyph-Minus"].ToString();
                if (this.Added)
                    return Application.Current.Resources["Vellenia-Glyph-Plus"].ToString();
                if (this.IsUndef)
                    return Application.Current.Resources["Vellenia-Glyph-Question"].ToString();
                return DependencyProperty.UnsetValue;
            }
        }

        /// <summary>
        /// Collapsed in exactly the case where ImageSource returns UnsetValue, so items with no
        /// flag keep no empty space for the marker.
        /// </summary>
        public Visibility ImageVisibility
        {
            get {
                if(this.Deleted || this.IsUndef || this.Added)
                    return Visibility.Visible;
                return Visibility.Collapsed;
            }
        }
        #endregion Properties

        #region Constructor

        public AntiSpamListItemViewModel(AntiSpamListItem item)
        {
            this.AntiSpamListItem = item;
        }

        #endregion Constructor
    }
}
