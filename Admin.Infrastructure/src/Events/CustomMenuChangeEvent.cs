/*
 * Pairs a CustomMenuType with an optional MenuItemModel; both are fixed at construction.
 */
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events
{
    public sealed class CustomMenuChangeEvent
    {
        public CustomMenuType Type { get; private set; }
        public MenuItemModel Model { get; private set; }

        public CustomMenuChangeEvent(CustomMenuType type, MenuItemModel model)
        {
            Type = type;
            Model = model;
        }

        /// <summary>
        /// Chains to the main constructor with a null Model, so subscribers must be able to handle
        /// a missing model.
        /// </summary>
        public CustomMenuChangeEvent(CustomMenuType type) : this(type, null) { }
    }
}
