/*
 * Holds an optional Selected value and an optional Count; Count is null when the second argument
 * is left out.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events
{
    public sealed class ItemsEvent
    {
        public int? Selected { get; private set; }
        public int? Count { get; private set; }

        public ItemsEvent(int? selected, int? count = null)
        {
            Selected = selected;
            Count = count;
        }
    }
}
