/*
 * Exposes one ExcludeItem to the UI. Definition, Type, Deleted and Added read and write straight
 * through to the wrapped item, and each setter raises a change notice only for its own name and
 * only when the value differs. The item passed to the constructor must not be null, because every
 * pass-through property dereferences it.
 */
using System;
using System.Text;
using Dalnolio.AntiVirus.Business.Admin.Controls.Converters;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabClient;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    public class ExcludeItemViewModel : ViewModelBase
    {
        private ExcludeItem _excludeItem;

        public ExcludeItem ExcludeItem
        {
            get => _excludeItem;
            set
            {
                // Replacing the item raises only ExcludeItem, so bindings on Definition, Type,
                // Deleted, Added or TypeString get no notice from this setter.
                if (_excludeItem != value)
                {
                    _excludeItem = value;
                    NotifyPropertyChanged(nameof(ExcludeItem));
                }
            }
        }

        public string Definition
        {
            get => _excludeItem.Definition;
            set
            {
                if (_excludeItem.Definition != value)
                {
                    _excludeItem.Definition = value;
                    NotifyPropertyChanged(nameof(Definition));
                }
            }
        }

        public ExcludeType Type
        {
            get => _excludeItem.Type;
            set
            {
                if (_excludeItem.Type != value)
                {
                    _excludeItem.Type = value;
                    NotifyPropertyChanged(nameof(Type));
                }
            }
        }

        public bool Deleted
        {
            get => _excludeItem.Deleted;
            set
            {
                if (_excludeItem.Deleted != value)
                {
                    // Only the flag on the item changes here; this class removes nothing from any
                    // list.
                    _excludeItem.Deleted = value;
                    NotifyPropertyChanged(nameof(Deleted));
                }
            }
        }

        public bool Added
        {
            get => _excludeItem.Added;
            set
            {
                if (_excludeItem.Added != value)
                {
                    _excludeItem.Added = value;
                    NotifyPropertyChanged(nameof(Added));
                }
            }
        }

        /// <summary>
        /// Recomputed from the item's current Type through the converter on every read.
        /// </summary>
        public string TypeString => ExcludeTypeToStringConverter.Convert(_excludeItem.Type);

        public ExcludeItemViewModel(ExcludeItem item)
        {
            _excludeItem = item;
        }
    }
}
