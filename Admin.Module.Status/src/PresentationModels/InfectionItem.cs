/*
 * Holds an infection count with a caller-set description and netgroup id, and builds a tooltip
 * from the description and count.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Module.Status.PresentationModels
{
	using System.Globalization;

	public class InfectionItem
    {
        public int Count { get; set; }

        public string Description { get; set; }

        public string ToolTip
        {
            get
            {
                // Example: Description "Worm" with Count 3 gives "Worm: 3".
                return string.Format(CultureInfo.InvariantCulture, "{0}: {1}", this.Description, this.Count);
            }
        }

        public int NetgroupId { get; set; }
    }
}
