/*
 * Exposes one blacklist item to bindings. Definition and Type only read the wrapped item, while
 * Deleted and IsUndef write to it directly.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Linux;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabSquidblacklistitem;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Linux.ViewModels
{
    /// <summary>
    /// Edits pass through to the wrapped SquidBlacklistItem, so the settings holding that object
    /// see them.
    /// </summary>
    public sealed class SquidBlacklistItemViewModel : ViewModelBase
    {
        /// <summary>
        /// Assigned once in the constructor and never replaced, so every property reads and writes
        /// the same object.
        /// </summary>
        public SquidBlacklistItem ExcludeItem { get; private set; }

        public string Definition => ExcludeItem.Definition;

        public Type Type => ExcludeItem.Type;

        public bool Deleted
        {
            get => ExcludeItem.Deleted;
            set
            {
                // The setters compare first, so assigning the current value neither touches the
                // item nor raises PropertyChanged. The IsUndef setter follows the same rule.
                if (ExcludeItem.Deleted != value)
                {
                    ExcludeItem.Deleted = value;
                    NotifyPropertyChanged(nameof(Deleted));
                }
            }
        }

        public bool IsUndef
        {
            get => ExcludeItem.IsUndef;
            set
            {
                if (ExcludeItem.IsUndef != value)
                {
                    ExcludeItem.IsUndef = value;
                    NotifyPropertyChanged(nameof(IsUndef));
                }
            }
        }

        public SquidBlacklistItemViewModel(SquidBlacklistItem item)
        {
            ExcludeItem = item;
        }
    }
}
