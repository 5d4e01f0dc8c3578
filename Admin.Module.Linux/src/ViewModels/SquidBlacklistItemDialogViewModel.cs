using System.ComponentModel.Composition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabSquidblacklistitem;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Linux.ViewModels
{
    /// <summary>
    /// NonShared gives every dialog its own instance. The caller reads Definition and Type and
    /// builds the new entry from them.
    /// </summary>
    [Export(typeof(ISquidBlacklistItemDialogViewModel)), PartCreationPolicy(CreationPolicy.NonShared)]
    public sealed class SquidBlacklistItemDialogViewModel : ViewModel, ISquidBlacklistItemDialogViewModel
    {
        public string Definition
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public Type Type
        {
            get => GetValue<Type>();
            set => SetValue(value);
        }

        /// <summary>
        /// Starts an edit with the values of the given entry.
        /// </summary>
        public void Init(SquidBlacklistItemViewModel item)
        {
            Definition = item.Definition;
            Type = item.Type;
        }

        /// <summary>
        /// An entry needs a definition; blanks alone do not count.
        /// </summary>
        public bool IsValid()
        {
            return !string.IsNullOrWhiteSpace(Definition);
        }
    }
}
